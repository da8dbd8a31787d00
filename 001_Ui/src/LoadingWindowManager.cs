using UnityEngine.SceneManagement;

/// <summary>
/// Makes a game state current and loads the scene named after it.
/// </summary>
public static class LoadingWindowManager
{
    /// <summary>
    /// Loads the current state's scene again (restart).
    /// </summary>
    public static void StartLoadingWindow()
    {
        SceneManager.LoadScene(GameState.state.ToString());
    }

    public static void StartLoadingWindow(GameState.STATE state)
    {
        GameState.state = state;
        SceneManager.LoadScene(state.ToString());
    }
}
