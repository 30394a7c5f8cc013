/*
 * Builds the current game settings from PlayerPrefs, using built-in defaults for any absent key.
 * loadSettings reads the difficulty first because it decides the default map size and mine rate,
 * and whether the custom keys are read. It then gathers the control settings and stores everything
 * in values under fixed keys. values stays unset until loadSettings runs, and each call replaces
 * it. Other scripts read the difficulty and flick sensitivity constants from this component.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class SettingsScript : MonoBehaviour
{
    public Hash values;
    /// <summary>
    /// Difficulty codes are stored as ints in PlayerPrefs and also form the 'score_' keys of the
    /// score lists.
    /// </summary>
    public readonly int DIFFICULTY_CUSTOM = 0;
    public readonly int DIFFICULTY_EASY = 1;
    public readonly int DIFFICULTY_NORMAL = 2;
    public readonly int DIFFICULTY_HARD = 3;
    public readonly int DIFFICULTY_CRAZY = 4;
    public readonly int FLICK_SENSITIVITY_SHARP = 0;
    public readonly int FLICK_SENSITIVITY_NORMAL = 1;
    public readonly int FLICK_SENSITIVITY_BLUNT = 2;
    public readonly Hash initialValues;

    /// <summary>
    /// initialValues is filled in the constructor because a field initializer cannot refer to
    /// instance fields such as DIFFICULTY_EASY.
    /// </summary>
    public SettingsScript()
    {
        this.initialValues = new Hash
        {
            { "difficulty", this.DIFFICULTY_EASY },
            { "easy_map_size", 5 },
            { "easy_mine_rate", 12 },
            { "normal_map_size", 8 },
            { "normal_mine_rate", 16 },
            { "hard_map_size", 10 },
            { "hard_mine_rate", 20 },
            { "crazy_map_size", 12 },
            { "crazy_mine_rate", 20 },
            { "control_long_tap_vibration", true },
            { "control_long_tap", 200 },
            { "control_flick_sensitivity", this.FLICK_SENSITIVITY_NORMAL }
        };
    }

    public virtual void loadSettings()
    {
        int defaultMapSize;
        float defaultMineRate;
        int difficulty;
        int map_size;
        float mine_rate;
        bool control_long_tap_vibration;
        int control_long_tap;
        int control_flick_sensitivity;
        if (PlayerPrefs.HasKey("difficulty"))
        {
            difficulty = PlayerPrefs.GetInt("difficulty");
        }
        else
        {
            difficulty = RuntimeServices.UnboxInt32(this.initialValues["difficulty"]);
        }
        // Custom and any unrecognised difficulty code both fall back to the easy defaults, 5 and
        // 12. Example: a stored difficulty of 3 gives 10 and 20.
        if (difficulty == this.DIFFICULTY_CUSTOM || difficulty == this.DIFFICULTY_EASY)
        {
            defaultMapSize = RuntimeServices.UnboxInt32(this.initialValues["easy_map_size"]);
            defaultMineRate = RuntimeServices.UnboxSingle(this.initialValues["easy_mine_rate"]);
        }
        else
        {
            if (difficulty == this.DIFFICULTY_NORMAL)
            {
                defaultMapSize = RuntimeServices.UnboxInt32(this.initialValues["normal_map_size"]);
                defaultMineRate = RuntimeServices.UnboxSingle(this.initialValues["normal_mine_rate"]);
            }
            else
            {
                if (difficulty == this.DIFFICULTY_HARD)
                {
                    defaultMapSize = RuntimeServices.UnboxInt32(this.initialValues["hard_map_size"]);
                    defaultMineRate = RuntimeServices.UnboxSingle(this.initialValues["hard_mine_rate"]);
                }
                else
                {
                    if (difficulty == this.DIFFICULTY_CRAZY)
                    {
                        defaultMapSize = RuntimeServices.UnboxInt32(this.initialValues["crazy_map_size"]);
                        defaultMineRate = RuntimeServices.UnboxSingle(this.initialValues["crazy_mine_rate"]);
                    }
                    else
                    {
                        defaultMapSize = RuntimeServices.UnboxInt32(this.initialValues["easy_map_size"]);
                        defaultMineRate = RuntimeServices.UnboxSingle(this.initialValues["easy_mine_rate"]);
                    }
                }
            }
        }
        // The custom size is used only when the difficulty is custom and the key exists, and it is
        // raised to at least 2. Otherwise the shared map_size key is read, then the default.
        if (difficulty == this.DIFFICULTY_CUSTOM && PlayerPrefs.HasKey("custom_map_size"))
        {
            map_size = PlayerPrefs.GetInt("custom_map_size");
            if (map_size < 2)
            {
                map_size = 2;
            }
        }
        else
        {
            if (PlayerPrefs.HasKey("map_size"))
            {
                map_size = PlayerPrefs.GetInt("map_size");
            }
            else
            {
                map_size = defaultMapSize;
            }
        }
        if (difficulty == this.DIFFICULTY_CUSTOM && PlayerPrefs.HasKey("custom_mine_rate"))
        {
            mine_rate = PlayerPrefs.GetFloat("custom_mine_rate");
            // Caps the custom mine rate at 99. Because the test is negated, a NaN rate is also
            // replaced with 99.
            if (!(mine_rate <= 99))
            {
                mine_rate = 99;
            }
        }
        else
        {
            if (PlayerPrefs.HasKey("mine_rate"))
            {
                mine_rate = PlayerPrefs.GetFloat("mine_rate");
            }
            else
            {
                mine_rate = defaultMineRate;
            }
        }
        if (PlayerPrefs.HasKey("control_long_tap_vibration"))
        {
            // Vibration is stored as an int: only 1 reads as on, and any other stored value reads
            // as off.
            control_long_tap_vibration = PlayerPrefs.GetInt("control_long_tap_vibration") == 1;
        }
        else
        {
            control_long_tap_vibration = RuntimeServices.UnboxBoolean(this.initialValues["control_long_tap_vibration"]);
        }
        if (PlayerPrefs.HasKey("control_long_tap"))
        {
            control_long_tap = PlayerPrefs.GetInt("control_long_tap");
        }
        else
        {
            control_long_tap = RuntimeServices.UnboxInt32(this.initialValues["control_long_tap"]);
        }
        if (PlayerPrefs.HasKey("control_flick_sensitivity"))
        {
            control_flick_sensitivity = PlayerPrefs.GetInt("control_flick_sensitivity");
        }
        else
        {
            control_flick_sensitivity = RuntimeServices.UnboxInt32(this.initialValues["control_flick_sensitivity"]);
        }
        // A new Hash is built on each call, so no key from an earlier load lingers.
        this.values = new Hash();
        this.values["difficulty"] = difficulty;
        this.values["map_size"] = map_size;
        this.values["mine_rate"] = mine_rate;
        this.values["control_long_tap_vibration"] = control_long_tap_vibration;
        this.values["control_long_tap"] = control_long_tap;
        this.values["control_flick_sensitivity"] = control_flick_sensitivity;
    }

    public virtual void Main()
    {
    }
}
