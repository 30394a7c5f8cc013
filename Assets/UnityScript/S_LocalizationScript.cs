/*
 * Sets the labels of a settings screen to Japanese or English text. Two Hash tables map the same
 * string keys to each language's text, and each Text field is paired with one key. Start applies
 * the Japanese table. localization can be called again later to switch languages; each call
 * rewrites all fifteen labels from the table its language string selects.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class S_LocalizationScript : MonoBehaviour
{
    /// <summary>
    /// These labels are filled by localization. Every one must be assigned in the Inspector,
    /// because each one is written on every call.
    /// </summary>
    public Text difficulty;
    public Text difficultyCrazy;
    public Text difficultyHard;
    public Text difficultyNormal;
    public Text difficultyEasy;
    public Text difficultyCostom;
    public Text custom;
    public Text customMapSize;
    public Text customMineRate;
    public Text control;
    public Text controlLongTap;
    public Text controlFlickSensitivity;
    public Text controlFlickSensitivitySharp;
    public Text controlFlickSensitivityNormal;
    public Text controlFlickSensitivityBlunt;
    /// <summary>
    /// Japanese strings by key. Both tables must hold every key that localization reads. The custom
    /// entries use the spelling 'costom' in their keys, so a new label needs the same key added to
    /// both tables and to both branches below.
    /// </summary>
    public Hash japanese = new Hash
    {
        { "difficulty", "難易度" },
        { "difficulty_crazy", "究極" },
        { "difficulty_hard", "難しい" },
        { "difficulty_normal", "普通" },
        { "difficulty_easy", "簡単" },
        { "difficulty_costom", "カスタム" },
        { "costom", "カスタム" },
        { "costom_map_size", "1辺の長さ: " },
        { "costom_mine_rate", "地雷率: " },
        { "control", "コントロール" },
        { "control_long_tap", "ロングタップ: " },
        { "control_flick_sensitivity", "フリック感度: " },
        { "control_flick_sensitivity_sharp", "敏感" },
        { "control_flick_sensitivity_normal", "普通" },
        { "control_flick_sensitivity_blunt", "鈍感" }
    };
    /// <summary>
    /// English strings, read for any language value other than 'japanese'.
    /// </summary>
    public Hash english = new Hash
    {
        { "difficulty", "Difficulty" },
        { "difficulty_crazy", "Crazy" },
        { "difficulty_hard", "Hard" },
        { "difficulty_normal", "Normal" },
        { "difficulty_easy", "Easy" },
        { "difficulty_costom", "Custom" },
        { "costom", "Custom" },
        { "costom_map_size", "Map Size: " },
        { "costom_mine_rate", "Mine Rate: " },
        { "control", "Control" },
        { "control_long_tap", "Long Tap: " },
        { "control_flick_sensitivity", "Flick Sensitivity: " },
        { "control_flick_sensitivity_sharp", "Sharp" },
        { "control_flick_sensitivity_normal", "Normal" },
        { "control_flick_sensitivity_blunt", "Blunt" }
    };
    /// <summary>
    /// Japanese is always applied at start. Another language shows only after a later call to
    /// localization.
    /// </summary>
    public virtual void Start()
    {
        localization("japanese");
    }

    /// <summary>
    /// Only the exact string 'japanese' selects the Japanese table. Any other value, including
    /// 'english' or null, falls through to English. Each lookup returns an object from the Hash,
    /// which RuntimeServices.Coerce converts to string before it is assigned to a label.
    /// </summary>
    public virtual void localization(string language)
    {
        if (language == "japanese")
        {
            this.difficulty.text = (string)RuntimeServices.Coerce(this.japanese["difficulty"], typeof(string));
            this.difficultyCrazy.text = (string)RuntimeServices.Coerce(this.japanese["difficulty_crazy"], typeof(string));
            this.difficultyHard.text = (string)RuntimeServices.Coerce(this.japanese["difficulty_hard"], typeof(string));
            this.difficultyNormal.text = (string)RuntimeServices.Coerce(this.japanese["difficulty_normal"], typeof(string));
            this.difficultyEasy.text = (string)RuntimeServices.Coerce(this.japanese["difficulty_easy"], typeof(string));
            this.difficultyCostom.text = (string)RuntimeServices.Coerce(this.japanese["difficulty_costom"], typeof(string));
            this.custom.text = (string)RuntimeServices.Coerce(this.japanese["costom"], typeof(string));
            this.customMapSize.text = (string)RuntimeServices.Coerce(this.japanese["costom_map_size"], typeof(string));
            this.customMineRate.text = (string)RuntimeServices.Coerce(this.japanese["costom_mine_rate"], typeof(string));
            this.control.text = (string)RuntimeServices.Coerce(this.japanese["control"], typeof(string));
            this.controlLongTap.text = (string)RuntimeServices.Coerce(this.japanese["control_long_tap"], typeof(string));
            this.controlFlickSensitivity.text = (string)RuntimeServices.Coerce(this.japanese["control_flick_sensitivity"], typeof(string));
            this.controlFlickSensitivitySharp.text = (string)RuntimeServices.Coerce(this.japanese["control_flick_sensitivity_sharp"], typeof(string));
            this.controlFlickSensitivityNormal.text = (string)RuntimeServices.Coerce(this.japanese["control_flick_sensitivity_normal"], typeof(string));
            this.controlFlickSensitivityBlunt.text = (string)RuntimeServices.Coerce(this.japanese["control_flick_sensitivity_blunt"], typeof(string));
            // This return stops the English assignments below from overwriting the Japanese text
            // just set.
            return;
        }
        this.difficulty.text = (string)RuntimeServices.Coerce(this.english["difficulty"], typeof(string));
        this.difficultyCrazy.text = (string)RuntimeServices.Coerce(this.english["difficulty_crazy"], typeof(string));
        this.difficultyHard.text = (string)RuntimeServices.Coerce(this.english["difficulty_hard"], typeof(string));
        this.difficultyNormal.text = (string)RuntimeServices.Coerce(this.english["difficulty_normal"], typeof(string));
        this.difficultyEasy.text = (string)RuntimeServices.Coerce(this.english["difficulty_easy"], typeof(string));
        this.difficultyCostom.text = (string)RuntimeServices.Coerce(this.english["difficulty_costom"], typeof(string));
        this.custom.text = (string)RuntimeServices.Coerce(this.english["costom"], typeof(string));
        this.customMapSize.text = (string)RuntimeServices.Coerce(this.english["costom_map_size"], typeof(string));
        this.customMineRate.text = (string)RuntimeServices.Coerce(this.english["costom_mine_rate"], typeof(string));
        this.control.text = (string)RuntimeServices.Coerce(this.english["control"], typeof(string));
        this.controlLongTap.text = (string)RuntimeServices.Coerce(this.english["control_long_tap"], typeof(string));
        this.controlFlickSensitivity.text = (string)RuntimeServices.Coerce(this.english["control_flick_sensitivity"], typeof(string));
        this.controlFlickSensitivitySharp.text = (string)RuntimeServices.Coerce(this.english["control_flick_sensitivity_sharp"], typeof(string));
        this.controlFlickSensitivityNormal.text = (string)RuntimeServices.Coerce(this.english["control_flick_sensitivity_normal"], typeof(string));
        this.controlFlickSensitivityBlunt.text = (string)RuntimeServices.Coerce(this.english["control_flick_sensitivity_blunt"], typeof(string));
    }

    public virtual void Main()
    {
    }
}
