using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one page of the UI at a time.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public static UIHandler Instance;
    public PageInfo[] pagesInfo;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowPage(int index)
    {
        for (int i = 0; i < pagesInfo.Length; i++)
        {
            pagesInfo[i].page.SetActive(i == index);
        }
    }
}

/// <summary>
/// A page and the Text fields that the scripts fill on it.
/// </summary>
[System.Serializable]
public class PageInfo
{
    public GameObject page;
    public Text[] fields;
}
