/*
 * Holds game-wide state in static fields, which outlive scene loads, so any script can read the
 * level status, target, sizes, counters and scores without holding a reference. The component
 * itself only starts an asynchronous load of targetSceneName in its Start, so that field must be
 * set before this object's scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//加载控制器
public class LoadingController  : MonoBehaviour{

    public static string targetSceneName="LevelMain";
    public static int paramInt = 1;
    /// <summary>
    /// Created once per run and never replaced here, so values set in one scene are still seen in
    /// the next.
    /// </summary>
    public static GameStatus gameStatus = new GameStatus();
    public static GameSizeItem gameSize = new GameSizeItem();

    public static Target gameTarget = new Target();
    public static int runningBunCount = 0; //飞行的BUN数量 ，用来控制退出的机会

    public static int maxRowIndex = 0;
    public static int curRowIndex = 0;
    public static float bunHeight = 0;
    //接清除bug 时的机位,防止机器卡死
    public static int checkBugAfterHit = 0;
    //每个小豆子的基本积分
    public static int bunScore = 10;
    public static int rocketScore = 0;
    public static int bridScore = 0;

    public static float lastMoveTime = 0f; //每一次move成功后保存的的时间
    //sub game 记录
    public static int currentGameCount = 0;
    public static int currentGameOverCount = 0;
    public static int currentGameStopCount = 0;
    public static int currentGameStageClearCount = 0;

    public static float durationGameTime = 0f;

    public static Vector3 normalScreenPosition = new Vector3(0f, 0f, 0f);
    public static int currentCoinBuyUse = 0;
    public static int currentLevelPager = 1;
    public static int stepBuyCount = 0;
    //是否目标已经显示，每局游戏1次，就这么用了
    public static bool isTargetBarShow = false;
    public static bool hitAfterHasBugDied = false;
    public static Vector3 bunNormalScale = new Vector3(1f,1f,1f);
    void Start () {
        StartCoroutine(LoadScene());
	}
    //逐渐加载场景，给玩家一个很好地等待体验
    private IEnumerator LoadScene() {
        AsyncOperation async = Application.LoadLevelAsync(targetSceneName);
        // The coroutine only waits for the load to finish and does nothing afterwards.
        yield return async;
    }
	
}
