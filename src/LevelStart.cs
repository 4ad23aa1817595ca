using UnityEngine;

/// <summary>
/// Opens the sub-level screen of LevelManager.clickedLevel: the stars and open levels come from the
/// saved results, counted as Levels.Start counts them, with the next level open.
/// </summary>
public class LevelStart
{
    public void Start()
    {
        LevelsStore ls = new LevelsStore();
        int unlockLevel = 0;
        LevelManager.starNumbers.Clear();
        LevelManager.totalStar = 0;
        for (int i = 0; i < LevelManager.maxSubLevels[LevelManager.clickedLevel]; i++)
        {
            int star = ls.GetLevelDataItem(i).star;
            if (star > 0)
            {
                unlockLevel++;
                LevelManager.totalStar += star;
            }
            LevelManager.starNumbers.Add(star);
        }
        LevelManager.subLevelsUnlocked[LevelManager.clickedLevel] = unlockLevel + 1;
        LevelManager.LoadSubLevel(LevelManager.clickedLevel, 0);

        LoadingController.targetSceneName = "SubLevels";
        Application.LoadLevel("Loading");
    }
}
