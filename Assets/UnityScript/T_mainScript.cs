/*
 * Handles title-screen buttons. Three load the Main, Ranking and Settings scenes by name, one
 * opens the help page in the browser, and one quits the application.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class T_mainScript : MonoBehaviour
{
    public virtual void newGame()
    {
        Application.LoadLevel("Main");
    }

    public virtual void goRanking()
    {
        Application.LoadLevel("Ranking");
    }

    public virtual void goSettings()
    {
        Application.LoadLevel("Settings");
    }

    public virtual void goHelp()
    {
        Application.OpenURL("http://dordavo.example/digmines3d/help/");
    }

    public virtual void exitApp()
    {
        Application.Quit();
    }

    public virtual void Main()
    {
    }
}
