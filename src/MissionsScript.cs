/*
 * Keeps 35 mission flags in memory and in PlayerPrefs, one "missions_" + index key each, set to 1
 * once finished. Missions 8–15 come from the run score, 16–19 from the running perfect count,
 * 20–23 from the best perfect streak and 24–27 from the stored launch count. Gameplay feeds
 * counters through CountPerfect and CountMaxPerfect during a run, then calls SetScore at its end.
 * SetScore persists the counters, checks every threshold group, and then redraws the two progress
 * sliders. Each mission newly met is flagged, saved and reported once through scoreManager.PopSkin
 * with its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionsScript : MonoBehaviour
{

    /// <summary>
    /// Indexed by mission or skin number; the length of 35 set in Awake is also the denominator
    /// shown on the sliders.
    /// </summary>
    public bool[] missionsFinish;
    public int[] valueScore;
    public int[] valuePerfect;
    public int[] valueMaxPerfect;
    public int[] valueLaunch;

    public ScoreManagerScript scoreManager;
    public Slider[] sliders;
    public Text[] textSlider;

    public int perfect;
    public int maxPerfect;
    public int launchGame;
    void Awake()
    {
        // Every flag is rebuilt from PlayerPrefs, so any values set in the Inspector are replaced.
        missionsFinish = new bool[35];
        // Mission 0 is written as finished before the loop reads it back, so index 0 always starts
        // out unlocked.
        PlayerPrefs.SetInt("missions_" + 0, 1);
        for (int i = 0;i<missionsFinish.Length;i++)
        {
            missionsFinish[i] = false;
            if (PlayerPrefs.GetInt("missions_" + i, 0) == 1)
            {
                missionsFinish[i] = true;
            }
        }
        // Restores the counters saved by SetScore; launchGame is read again later in CheckLaunch.
        perfect = PlayerPrefs.GetInt("完美", 0);
        maxPerfect = PlayerPrefs.GetInt("maxPerfect", 0);
        launchGame = PlayerPrefs.GetInt("countLaunch", 0);
        RefreshSlider();
    }
	// Use this for initialization
	void Start ()
    {
	
	}

    public void CountPerfect()
    {
        perfect++;
    }

    /// <summary>
    /// Keeps the highest value seen: with maxPerfect 3, passing 5 stores 5, while passing 2 leaves
    /// 3.
    /// </summary>
    public void CountMaxPerfect(int value)
    {
        if (value > maxPerfect)
        {
            maxPerfect = value;
        }
    }

    /// <summary>
    /// RefreshSlider runs last so the slider count includes missions that the checks above just
    /// unlocked.
    /// </summary>
    void CheckAllMissions()
    {
        CheckPerfect();
        CheckMaxPerfect();
        CheckLaunch();
        RefreshSlider();
    }

    /// <summary>
    /// Counts the finished flags and shows the same total on both sliders and both labels; with 10
    /// flags set, the labels read "10 / 35".
    /// </summary>
    public void RefreshSlider()
    {
        int countFinish = 0;
        for (int i = 0; i < missionsFinish.Length; i++)
        {
            if (missionsFinish[i])
            {
                countFinish++;
            }
        }
        sliders[0].value = countFinish;
        sliders[1].value = countFinish;
        textSlider[0].text = countFinish + " / " + missionsFinish.Length;
        textSlider[1].text = countFinish + " / " + missionsFinish.Length;
    }

    /// <summary>
    /// Marks an arbitrary index as finished without a threshold check and without PopSkin.
    /// </summary>
    public void RetentionReward(int value)
    {
        PlayerPrefs.SetInt("missions_" + value, 1);
        missionsFinish[value] = true;
        RefreshSlider();
    }

    void CheckLaunch()
    {
        // Re-read from PlayerPrefs rather than kept in memory, so a count stored since Awake is
        // used. valueLaunch needs at least four entries, one for each of missions 24–27.
        launchGame = PlayerPrefs.GetInt("countLaunch", 0);
        // The !missionsFinish test makes each unlock happen once, so PopSkin never fires twice for
        // one mission, even across sessions.
        if (launchGame >= valueLaunch[0] && !missionsFinish[24])
        {
            missionsFinish[24] = true;
            PlayerPrefs.SetInt("missions_" + 24, 1);
            scoreManager.PopSkin(24);
        }
        if (launchGame >= valueLaunch[1] && !missionsFinish[25])
        {
            missionsFinish[25] = true;
            PlayerPrefs.SetInt("missions_" + 25, 1);
            scoreManager.PopSkin(25);
        }
        if (launchGame >= valueLaunch[2] && !missionsFinish[26])
        {
            missionsFinish[26] = true;
            PlayerPrefs.SetInt("missions_" + 26, 1);
            scoreManager.PopSkin(26);
        }
        if (launchGame >= valueLaunch[3] && !missionsFinish[27])
        {
            missionsFinish[27] = true;
            PlayerPrefs.SetInt("missions_" + 27, 1);
            scoreManager.PopSkin(27);
        }
    }

    void CheckPerfect()
    {
        // Thresholds are inclusive; with valuePerfect[0] at 10, reaching exactly 10 perfects
        // unlocks mission 16.
        if (perfect >=valuePerfect[0] && !missionsFinish[16])
        {
            missionsFinish[16] = true;
            PlayerPrefs.SetInt("missions_" + 16, 1);
            scoreManager.PopSkin(16);
        }
        if (perfect >= valuePerfect[1] && !missionsFinish[17])
        {
            missionsFinish[17] = true;
            PlayerPrefs.SetInt("missions_" + 17, 1);
            scoreManager.PopSkin(17);
        }
        if (perfect >= valuePerfect[2] && !missionsFinish[18])
        {
            missionsFinish[18] = true;
            PlayerPrefs.SetInt("missions_" + 18, 1);
            scoreManager.PopSkin(18);
        }
        if (perfect >= valuePerfect[3] && !missionsFinish[19])
        {
            missionsFinish[19] = true;
            PlayerPrefs.SetInt("missions_" + 19, 1);
            scoreManager.PopSkin(19);
        }
    }

    void CheckMaxPerfect()
    {
        if (maxPerfect >= valueMaxPerfect[0] && !missionsFinish[20])
        {
            missionsFinish[20] = true;
            PlayerPrefs.SetInt("missions_" + 20, 1);
            scoreManager.PopSkin(20);
        }
        if (maxPerfect >= valueMaxPerfect[1] && !missionsFinish[21])
        {
            missionsFinish[21] = true;
            PlayerPrefs.SetInt("missions_" + 21, 1);
            scoreManager.PopSkin(21);
        }
        if (maxPerfect >= valueMaxPerfect[2] && !missionsFinish[22])
        {
            missionsFinish[22] = true;
            PlayerPrefs.SetInt("missions_" + 22, 1);
            scoreManager.PopSkin(22);
        }
        if (maxPerfect >= valueMaxPerfect[3] && !missionsFinish[23])
        {
            missionsFinish[23] = true;
            PlayerPrefs.SetInt("missions_" + 23, 1);
            scoreManager.PopSkin(23);
        }
    }

    public void SetScore(int value)
    {
        // Perfect counters are saved only here, so progress reached in a run that never calls
        // SetScore is lost.
        PlayerPrefs.SetInt("完美", perfect);
        PlayerPrefs.SetInt("maxPerfect", maxPerfect);
        // valueScore needs eight entries, one for each of missions 8–15; one high score can unlock
        // several at once.
        if (value >= valueScore[0] && !missionsFinish[8])
        {
            missionsFinish[8] = true;
            PlayerPrefs.SetInt("missions_" + 8,1);
            scoreManager.PopSkin(8);
        }
        if (value >= valueScore[1] && !missionsFinish[9])
        {
            missionsFinish[9] = true;
            PlayerPrefs.SetInt("missions_" + 9, 1);
            scoreManager.PopSkin(9);
        }
        if (value >= valueScore[2] && !missionsFinish[10])
        {
            missionsFinish[10] = true;
            PlayerPrefs.SetInt("missions_" + 10, 1);
            scoreManager.PopSkin(10);
        }
        if (value >= valueScore[3] && !missionsFinish[11])
        {
            missionsFinish[11] = true;
            PlayerPrefs.SetInt("missions_" + 11, 1);
            scoreManager.PopSkin(11);
        }
        if (value >= valueScore[4] && !missionsFinish[12])
        {
            missionsFinish[12] = true;
            PlayerPrefs.SetInt("missions_" + 12, 1);
            scoreManager.PopSkin(12);
        }
        if (value >= valueScore[5] && !missionsFinish[13])
        {
            missionsFinish[13] = true;
            PlayerPrefs.SetInt("missions_" + 13, 1);
            scoreManager.PopSkin(13);
        }
        if (value >= valueScore[6] && !missionsFinish[14])
        {
            missionsFinish[14] = true;
            PlayerPrefs.SetInt("missions_" + 14, 1);
            scoreManager.PopSkin(14);
        }
        if (value >= valueScore[7] && !missionsFinish[15])
        {
            missionsFinish[15] = true;
            PlayerPrefs.SetInt("missions_" + 15, 1);
            scoreManager.PopSkin(15);
        }
        // Runs the perfect, max-perfect and launch checks after the score checks; the score itself
        // plays no part in them.
        CheckAllMissions();
    }
	
}
