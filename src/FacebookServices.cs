/*
 * Shares a score to a Facebook feed through the FB SDK. initFb saves the score, raises
 * buttonPressed and initializes the SDK, and its callback reuses an existing login or requests
 * email and publish permissions. While the flag is set and the user is logged in, Update posts the
 * feed story; shareScore clears the flag, so one post goes out per request.
 */
using UnityEngine;

public class FacebookServices : MonoBehaviour 
{
    public bool buttonPressed;
    private int scoreToShare;

    public void initFb(int score)
    {
        scoreToShare = score;
        buttonPressed = true;
        FB.Init(setInit, onHideUnity);

       
    }

    private static void onHideUnity(bool isUnityShown) 
   {
        
    }

    private void setInit()
    {
        if(FB.IsLoggedIn)
        {
            onLoggedIn();
        }
        else
        {
            FB.Login("email,publish_actions", logInCallBack);
        }
    }


    private void logInCallBack(FBResult result) 
    {

        if(FB.IsLoggedIn)
        {
            onLoggedIn();        
        }
       
    }

    private void onLoggedIn() 
    {
       
    }

    public void shareScore(int score)
    {
        FB.Feed(string.Empty, "https://www.facebook.com/brilenia",
                                "I Just Passed " + score.ToString() + " Ladders",
                                "Pass as many ladders as you can",
                                "Download from GooglePlay and AppStore",
                                "http://media.example/2014/07/ladder_logo.jpg?w=512",
                                 string.Empty,       
                                "Ladderman Page", 
                                string.Empty,                                  
                                 string.Empty, 
                                null, 
                                shareScoreCallBack
                                ); 
         buttonPressed = false;       
    }
   
    private void shareScoreCallBack(FBResult result)
    {
        // Runs for any result, so the share flag is stored in PlayerPrefs and Settings even when
        // the post did not complete.
        PlayerPrefs.SetString("fbShare","true");
        Settings.fbShare = true;      
	}

    public void likePage()
    {
        new WWW("http://www.facebook.com/plugins/like.php?href=https%3A%2F%2Fwww.facebook.com%2Fbrilenia&width&layout=standard&action=like&show_faces=true&share=true&height=80&appId=YOUR_FACEBOOK_APP_ID");
    }

    void Update()
    {
        // Checking each frame lets the post wait for an asynchronous login to finish.
        if(buttonPressed && FB.IsLoggedIn)
        {
            shareScore(scoreToShare);
        }
    }
}
