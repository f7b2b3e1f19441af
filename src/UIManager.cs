using UnityEngine;
using System.Collections;

/// <summary>
/// On the UI root: shows each screen by adding its prefab under the root, and holds the game's state.
/// </summary>
public class UIManager : MonoBehaviour
{
    public enum GameState
    {
        run,
        pause,
        GameOver,
        GameWin
    }

    public static UIManager UIManagerScript;
    public static GameState gameState;
    public static float shieldProp;
    public static bool useSkill;

    public GameObject[] backGround;
    public GameObject gameInfo;
    public GameObject gameMenu;
    public GameObject gameHelp;
    public GameObject gameLevel;
    public GameObject loading;
    public GameObject gameScene;
    public GameObject gamePause;
    public GameObject gameOver;
    public GameObject goldShop;
    public GameObject moneyShop;

    GameObject nowBackGround;
    GameObject nowGameScene;

    void Awake()
    {
        UIManagerScript = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        ShowBackGround(0, 0);
        // The info screen comes first; its Close leads to the main menu.
        AddScreen(gameInfo, 0);
    }

    GameObject AddScreen(GameObject prefab, float z)
    {
        GameObject screen = NGUITools.AddChild(this.gameObject, prefab);
        screen.transform.localPosition = new Vector3(0, 0, z);
        return screen;
    }

    public void ShowGameMenu()
    {
        AddScreen(gameMenu, 0);
    }

    public void ShowGameHelp()
    {
        AddScreen(gameHelp, 0);
    }

    public void ShowGameLevel()
    {
        AddScreen(gameLevel, 0);
    }

    public void ShowBackGround(int index, float z)
    {
        CloseBackGround();
        nowBackGround = AddScreen(backGround[index], z);
    }

    public void CloseBackGround()
    {
        if (nowBackGround != null) NGUITools.Destroy(nowBackGround);
    }

    public void ShowLoading(float z)
    {
        StartCoroutine(LoadGame(AddScreen(loading, z), z));
    }

    IEnumerator LoadGame(GameObject loadingScreen, float z)
    {
        yield return Application.LoadLevelAsync("Game");
        NGUITools.Destroy(loadingScreen);
        ShowGameScene(z);
    }

    public void ShowGameScene(float z)
    {
        CloseGameScene();
        nowGameScene = AddScreen(gameScene, z);
        gameState = GameState.run;
    }

    public void CloseGameScene()
    {
        if (nowGameScene != null) NGUITools.Destroy(nowGameScene);
    }

    public void ShowGoldShop(float z)
    {
        MMPurchase.obj = AddScreen(goldShop, z);
    }

    public void ShowMoneyShop(float z)
    {
        MMPurchase.obj = AddScreen(moneyShop, z);
    }

    /// <summary>
    /// Called by the game scene.
    /// </summary>
    public void ShowGamePause()
    {
        ShowBackGround(1, 0);
        gameState = GameState.pause;
        AddScreen(gamePause, 0);
    }

    /// <summary>
    /// Called by the game scene once it has set gameState to GameOver or GameWin.
    /// </summary>
    public void ShowGameOver()
    {
        ShowBackGround(1, 0);
        AddScreen(gameOver, 0);
    }

    /// <summary>
    /// Saves PlayerPrefs, the store beside UserData.xml.
    /// </summary>
    public static void SaveData()
    {
        PlayerPrefs.Save();
    }
}
