/*
 * Drives the game's screens, popups, shake effects and small helpers through the engine host and
 * checks what each one visibly does over time. Each test starts the game with Play() or only the
 * boot scene with Boot(), touches one object, advances frames with EngineHost.Run or Step, and
 * reads back text, fill amounts, transforms or PlayerPrefs. Child reaches objects that start
 * inactive, which the later checks then switch on.
 */
using System.Collections.Generic;
using System.Linq;
using EasyUI.PickerWheelUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Menus, popups, effects and helpers.
/// </summary>
public class ScreenTests : GameTest
{
    /// <summary>
    /// GameObject.Find only returns active objects, but Transform.Find also searches inactive
    /// children, so the root must be active and the target may be hidden.
    /// </summary>
    private static GameObject Child(string root, string path) => GameObject.Find(root).transform.Find(path).gameObject;

    /// <summary>
    /// The ring fill falls linearly over about four seconds. It is 0.5 at 2 s and just above empty
    /// at 3.8 s. By 4.1 s the combo count drops by one, to 0, and the ring refills to 1.
    /// </summary>
    [Fact]
    public void ComboShowsItsCountOnEnableAndDropsOneAtATimeAsItsRingDrains()
    {
        Play();
        GameObject combo = Child("Canvas", "Combo");
        combo.SetActive(true);
        Assert.Equal("COMBO: 1", Find<TextMeshProUGUI>("Canvas/Combo/ComboText").text);
        // A count of 1 gives a rect 5 wide and a background fill of 0.1.
        Assert.Equal(5f, Find<RectTransform>("Canvas/Combo/ComboRect").sizeDelta.x);
        Assert.Equal(0.1f, Find<Image>("Canvas/Combo/BG").fillAmount, 3);
        EngineHost.Run(2f);
        Assert.Equal(0.5f, Find<Image>("Canvas/Combo/Ring").fillAmount, 1);
        EngineHost.Run(1.8f);
        Assert.InRange(Find<Image>("Canvas/Combo/Ring").fillAmount, 0.01f, 0.1f);
        EngineHost.Run(0.3f);
        Assert.Equal("COMBO: 0", Find<TextMeshProUGUI>("Canvas/Combo/ComboText").text);
        Assert.Equal(1f, Find<Image>("Canvas/Combo/Ring").fillAmount);
    }

    /// <summary>
    /// Time.timeScale is 0 throughout, so the countdown can only advance if it waits in unscaled
    /// time. The game stays paused while "1" shows and resumes only at the third second.
    /// </summary>
    [Fact]
    public void ResumeCountsDownInRealSecondsThenUnpauses()
    {
        Play();
        GameManager.Instance.isPause = true;
        Time.timeScale = 0f;
        GameObject resume = Child("Canvas", "Popups/Resume");
        TextMeshProUGUI text = Find<TextMeshProUGUI>("Canvas/Popups/Time");
        resume.SetActive(true);
        Assert.Equal("3", text.text);
        // The extra 0.05 s moves past the first tick boundary, so the text has surely changed.
        EngineHost.Run(1.05f);
        Assert.Equal("2", text.text);
        EngineHost.Run(1f);
        Assert.Equal("1", text.text);
        Assert.True(GameManager.Instance.isPause);
        EngineHost.Run(1f);
        Assert.False(GameManager.Instance.isPause);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(resume.activeSelf);
    }

    /// <summary>
    /// A stored start rank of 5 is lowered to 3 when the screen opens, and the player row shows
    /// rank 1.
    /// </summary>
    [Fact]
    public void RankPlacesThePlayerRowAndNextAddsNamedRowsAboveAndBelow()
    {
        Boot();
        // Near the top the stored start rank stops at the rows above it.
        PlayerPrefs.SetInt("startRank", 5);
        Child("Canvas", "RankScreen").SetActive(true);
        Assert.Equal(3, PlayerPrefs.GetInt("startRank"));
        Assert.Equal("1", Find<TextMeshProUGUI>("Canvas/RankScreen/RankList/PlayerRow/Rank").text);
        Transform list = GameObject.Find("Canvas/RankScreen/RankList").transform;
        Assert.Equal(0f, list.localPosition.y);

        // Next adds three rows above the player (ranks 4, 3, 2) and three below (6, 7, 8), in that
        // child order. The first row is named after its rank and gets a flag sprite.
        Find<Button>("Canvas/RankScreen/Next").onClick.Invoke();
        RankItemOther[] rows = list.GetComponentsInChildren<RankItemOther>();
        Assert.Equal(new[] { 4, 3, 2, 6, 7, 8 }, rows.Select(r => r.rank));
        Assert.Equal("Player4", EngineHost.GetField<TextMeshProUGUI>(rows[0], "txtName").text);
        Assert.NotNull(EngineHost.GetField<Image>(rows[0], "flat").sprite);

        // The new rows overlap the player row, which scrolls the list.
        EngineHost.Step();
        Assert.NotEqual(0f, list.localPosition.y);
    }

    /// <summary>
    /// The check adds 4 to the stored value, so any stored rank from START_RANK_MIN - 4 to
    /// START_RANK_MAX - 4 passes.
    /// </summary>
    [Fact]
    public void RankStartsInsideTheStartRangeWhenNoneWasStored()
    {
        Boot();
        Child("Canvas", "RankScreen").SetActive(true);
        Assert.InRange(PlayerPrefs.GetInt("startRank") + 4, Utils.START_RANK_MIN, Utils.START_RANK_MAX);
    }

    /// <summary>
    /// Over 3000 frames the source must be playing on every frame. bgm_0 must never be picked, and
    /// at least two different clips must appear, which shows a new random clip starts whenever one
    /// ends.
    /// </summary>
    [Fact]
    public void BackgroundMusicStartsARandomClipButTheFirstWheneverNothingPlays()
    {
        Boot();
        AudioSource source = GameObject.Find("Music").GetComponent<AudioSource>();
        HashSet<string> played = new HashSet<string>();
        for (int i = 0; i < 3000; i++)
        {
            EngineHost.Step();
            Assert.True(source.isPlaying);
            played.Add(source.clip.name);
        }
        Assert.DoesNotContain("bgm_0", played);
        Assert.True(played.Count > 1);
    }

    /// <summary>
    /// The offset is (camera y + 0.5) / 0.8. It is 6.875 with the camera at 5, and 9.375 one frame
    /// after the camera moves up by 2.
    /// </summary>
    [Fact]
    public void ScreenBorderSitsAboveTheCameraViewAndFollowsIt()
    {
        Play();
        BoxCollider2D border = Find<BoxCollider2D>("ScreenBorder");
        Assert.Equal((5f + 0.5f) / 0.8f, border.offset.y, 3);
        Camera.main.transform.position += new Vector3(0f, 2f, 0f);
        EngineHost.Step();
        Assert.Equal((7f + 0.5f) / 0.8f, border.offset.y, 3);
    }

    /// <summary>
    /// Levels map to sprites in pairs, so level 3 uses sprites[1] on both sides. The breakthrough
    /// scale stays at one for the starting level and becomes 1.2 at playerLevel 2.
    /// </summary>
    [Fact]
    public void PlayerIconFollowsTheLevelInPairsAndGrowsAtBreakthroughLevels()
    {
        Play();
        IconPlayerChange icon = IconPlayerChange.Instance;
        Sprite[] sprites = EngineHost.GetField<Sprite[]>(icon, "sprites");
        icon.ChangeImage(3);
        Assert.Same(sprites[1], EngineHost.GetField<SpriteRenderer>(icon, "imageLeft").sprite);
        Assert.Same(sprites[1], EngineHost.GetField<SpriteRenderer>(icon, "imageRight").sprite);
        icon.ChangeImageBreakthrough();
        Assert.Equal(Vector3.one, icon.transform.localScale);
        GameScenes.PlayerStats.playerLevel = 2;
        icon.ChangeImageBreakthrough();
        Assert.Equal(1.2f, icon.transform.localScale.x, 3);
    }

    [Fact]
    public void ShakesPunchAndShakeBackAndFlickerBobsFourTimes()
    {
        Play();
        // Stops play first so no gameplay movement moves the bar or the dino during the checks.
        PlayerManager.Instance.isPlaying = false;
        Transform bar = HealthBarShake.Instance.transform;
        Vector3 start = bar.position;
        HealthBarShake.Instance.ShakeHealthBarRot();
        HealthBarShake.Instance.ShakeHealthBarPos();
        // After 0.1 s the punch is still rotating the bar. By 0.7 s the rotation is back to 0 and
        // the position is exactly where it began.
        EngineHost.Run(0.1f);
        Assert.NotEqual(0f, bar.eulerAngles.z);
        EngineHost.Run(0.6f);
        Assert.Equal(0f, bar.eulerAngles.z, 3);
        Assert.Equal(start, bar.position);

        Transform dino = DinoShake.Instance.transform;
        float y = dino.position.y;
        DinoShake.Instance.Flicker(0);
        HealthBarShake.Instance.Flicker(0);
        // 0.15 s into the flicker the dino has dropped by a third of a unit. After 1.75 s in all,
        // both the dino and the bar are back at their starting height.
        EngineHost.Run(0.15f);
        Assert.Equal(y - 1f / 3f, dino.position.y, 3);
        // Each bob comes back to where it began.
        EngineHost.Run(1.6f);
        Assert.Equal(y, dino.position.y, 3);
        Assert.Equal(start.y, bar.position.y, 3);
    }

    [Fact]
    public void BackgroundShowsOneOfItsNineSprites()
    {
        Boot();
        EngineHost.Step();
        // After one frame the image's sprite must be one of the entries in the component's own
        // sprite list.
        BGChange background = Object.FindObjectOfType<BGChange>();
        Assert.Contains(background.GetComponent<Image>().sprite, EngineHost.GetField<List<Sprite>>(background, "sprites"));
    }

    /// <summary>
    /// LoadScene raises OnChangeScene, makes build index 1 active and brings up the PlayerManager
    /// singleton.
    /// </summary>
    [Fact]
    public void MenuPlayLoadsTheGameScene()
    {
        Boot();
        bool changed = false;
        SceneManager.OnChangeScene += () => changed = true;
        Object.FindObjectOfType<Menu>().LoadScene();
        Assert.True(changed);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(PlayerManager.Instance);
    }

    /// <summary>
    /// Each spin must end within 4.1 s and turn the wheel in the negative direction by more than a
    /// full turn. The wheel must stop with -z modulo 360 equal to SelectedIndex × 45, so index 3
    /// stops at 135 degrees. before carries the first stop angle into the second spin.
    /// </summary>
    [Fact]
    public void AClickSpinsThePickerWheel()
    {
        Boot();
        EngineHost.Step();
        PickerWheel wheel = Object.FindObjectOfType<PickerWheel>();
        float before = 0f;
        // A second click turns on from where the first stopped, in the same direction.
        for (int spin = 0; spin < 2; spin++)
        {
            Find<Button>("PickerWheel/Spin").onClick.Invoke();
            Assert.True(wheel.IsSpinning);
            EngineHost.Run(4.1f);
            Assert.False(wheel.IsSpinning);
            float z = Find<Transform>("PickerWheel/WheelCircle").eulerAngles.z;
            Assert.True(before - z > 360f);
            Assert.Equal(wheel.SelectedIndex * 45f, Mathf.Repeat(-z, 360f), 2);
            before = z;
        }
    }

    [Fact]
    public void HelpersCutNamesCacheWaitsAndNameEvents()
    {
        // BaseName cuts at the first underscore: "Coin_3" gives "Coin", "a_b_c" gives "a", and a
        // name without one comes back whole.
        Assert.Equal("Coin", new GameObject("Coin_3").BaseName());
        Assert.Equal("a", new GameObject("a_b_c").BaseName());
        Assert.Equal("Coin", new GameObject("Coin").BaseName());
        // Waits are cached per duration: the same seconds give the same instance, and different
        // seconds give different ones.
        Assert.Same(HelperFunctions.GetWaitForSeconds(0.5f), HelperFunctions.GetWaitForSeconds(0.5f));
        Assert.NotSame(HelperFunctions.GetWaitForSeconds(0.5f), HelperFunctions.GetWaitForSeconds(0.25f));
        Assert.Equal("level_fail", AnalyticsEvent.LEVEL_FAIL);
    }
}
