/*
 * The last instance to wake is kept in _instance, through which beginLoad shows the loading panel.
 */
using UnityEngine;

public class LoadingFightMgr : MonoBehaviour
{
    static public LoadingFightMgr _instance = null;

    public GameObject loadingPanel;     //加载界面

    void Awake()
    {
        _instance = this;
    }

    public void beginLoad()
    {
        loadingPanel.SetActive(true);
    }
}
