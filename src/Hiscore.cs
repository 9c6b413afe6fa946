using UnityEngine;


//Submits highscores but not achievemnets
public static class Hiscore {

	/// <summary>
	/// Runs once on first use; outside the web player no script is injected and submissions do
	/// nothing.
	/// </summary>
	static Hiscore()
	{
		/* Registers the Api support code and loads the Hiscore API.  It's all
		* made possible by a rather handy javascript block.  This figures out
		* the current stuff within the player's webpage, searching out the
		* correct Api loader file.  It then loads the Api into the web player.
		*/
		if(!Application.isWebPlayer)
			return;
		string jsLoad = @"
		// Load the API
		var kongregate;
		kongregateAPI.loadAPI(onComplete);
		
		// Callback function
		function onComplete(){
		// Set the global kongregate API object
		kongregate = kongregateAPI.getAPI();
		}
		";
		
		// Defines the global kongregate variable in the page, which SubmitStat reads.
		Application.ExternalEval(jsLoad);
	}
	
	public static void SubmitLevelScore(int score)
	{
		/* Calls the Api.  This submits a stat that can
		* then be used on the Hiscore's site under the game to rank players.
		*
		* The first parameter is the name of the stat, the second is the value.
		*/
		SubmitStat("Score", score);
	}
	
	private static void SubmitStat(string stat, int statValue)
	{
		/* This function sets up the Hiscore API stats and sends it
		* to the server with JavaScript code from the previous function.
		*/
		if(!Application.isWebPlayer)
			return;

		string nStat = WWW.EscapeURL(stat);
		
		// The guard skips submission until the API callback has set the global.
		string jsCode = string.Format("if (kongregate != null) kongregate.stats.submit(\"{0}\", {1});" , nStat , statValue);
	
		Application.ExternalEval(jsCode);
	}
	
	
}
