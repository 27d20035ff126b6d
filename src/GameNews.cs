/*
 * Switches one label between fixed text keys for news, description, help and complaint views, one
 * method per button.
 */
using UnityEngine;

public class GameNews : LocalUtils {
    public UILabel text;
	// Use this for initialization
	void Start () {
        // Calls the LocalUtils Start so its setup still runs.
        base.Start();
	}

    public void UpdateNews()
    {
        text.text = "updateNews";
    }

    public void ImportantDes()
    {
        text.text = "importantNews";
    }

    public void GameDes()
    {
        text.text = "gameDes";
    }

    public void help()
    {
        text.text = "help";
    }

    public void complaint()
    {
        text.text = "complaint";
    }
}
