/*
 * Wraps Facebook SDK sign-in for one scene instance. It initialises the SDK on wake, starts login
 * and logout, and turns the login callback's success flag into one of two events.
 * PfFanpageLikeDone is only declared here.
 */
using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Social sign-in through the Facebook SDK; login results come back as OnFacebookLogin or
/// OnFacebookLoginCancelled.
/// </summary>
public class FacebookIntegrationManager : MonoBehaviour
{
    public static readonly string PfFanpageLikeDone = "PF_FANPAGE_LIKE_DONE";

    private static FacebookIntegrationManager instance;

    public Action OnFacebookLogin;
    public Action OnFacebookLoginCancelled;

    public static FacebookIntegrationManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[FacebookIntegrationManager] FacebookIntegrationManager has multiple instances and it should have only one.", this);
        }

        FB.Init();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public void Login()
    {
        FB.LogIn(this.OnLoginResult);
    }

    public void Logout()
    {
        FB.LogOut();
    }

    private void OnLoginResult(bool success)
    {
        // A true result raises OnFacebookLogin, and any false result raises
        // OnFacebookLoginCancelled. Nothing is raised when the matching event has no listener.
        if (success)
        {
            if (OnFacebookLogin != null)
            {
                OnFacebookLogin();
            }
        }
        else if (OnFacebookLoginCancelled != null)
        {
            OnFacebookLoginCancelled();
        }
    }
}
