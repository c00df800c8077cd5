/*
 * One shared instance that hands scene loads straight to SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;

public class ResourceMgr
{
    static ResourceMgr _instance = new ResourceMgr();

    static public ResourceMgr getInstance()
    {
        return _instance;
    }

    public void LoadScene(string cSceneName)
    {
        SceneManager.LoadScene(cSceneName);
    }
}
