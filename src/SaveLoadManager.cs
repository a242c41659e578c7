/// <summary>
/// Persists unlock state in PlayerPrefs as 0/1 integers: each photo content under its own name,
/// plus a trophy key and a login key. A missing key reads as 0, which means false. LoadAllData and
/// SaveAllData walk the game manager's used photo data, and SaveAllData also writes the trophy but
/// not the login, which SaveLoginState stores separately from isLogin. Two contents with the same
/// name share one key. None of these methods call PlayerPrefs.Save.
/// </summary>
public static class SaveLoadManager
{
    public static void LoadData(ref PhotoListData.PhotoListContent photoListContent)
    {
        int isUnlocked = UnityEngine.PlayerPrefs.GetInt(photoListContent.Name, 0);
        photoListContent.isUnlocked = (isUnlocked == 1);
    }

    public static void LoadAllData()
    {
        for (int i = 0; i < GameManager.Instance.UsedPhotoListData.Length; ++i)
        {
            int isUnlocked = UnityEngine.PlayerPrefs.GetInt(GameManager.Instance.UsedPhotoListData[i].Name, 0);
            GameManager.Instance.UsedPhotoListData[i].isUnlocked = (isUnlocked == 1);
        }

        GameManager.Instance.isTrophyFound = (UnityEngine.PlayerPrefs.GetInt("Trophy", 0) == 1);
        GameManager.Instance.isLogin = (UnityEngine.PlayerPrefs.GetInt("логин", 0) == 1);
    }

    public static void SaveData(PhotoListData.PhotoListContent photoListContent)
    {
        UnityEngine.PlayerPrefs.SetInt(photoListContent.Name, (photoListContent.isUnlocked) ? 1 : 0);
    }

    public static void SaveAllData()
    {
        for (int i = 0; i < GameManager.Instance.UsedPhotoListData.Length; ++i)
        {
            UnityEngine.PlayerPrefs.SetInt(GameManager.Instance.UsedPhotoListData[i].Name, (GameManager.Instance.UsedPhotoListData[i].isUnlocked) ? 1 : 0);
        }

        SaveTrophy();
    }

    public static void SaveTrophy()
    {
        UnityEngine.PlayerPrefs.SetInt("Trophy", (GameManager.Instance.isTrophyFound) ? 1 : 0);
    }

    public static void SaveLoginState()
    {
        UnityEngine.PlayerPrefs.SetInt("логин", (GameManager.Instance.isLogin) ? 1 : 0);
    }
}
