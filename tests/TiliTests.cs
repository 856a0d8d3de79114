/*
 * Checks that the stamina label shows the stored value over 20 (0 when nothing is stored) and the
 * unlimited text once wuxiantili is 1, updating on each frame.
 */
using UnityEngine;
using Xunit;

public class TiliTests : SceneTest
{
    [Fact]
    public void LabelShowsStoredStaminaNoneOrUnlimited()
    {
        Tili tili = new GameObject("Tili").AddComponent<Tili>();
        tili.lable_tili = new GameObject("lable_tili").AddComponent<UILabel>();
        Frame();
        Assert.Equal("0/20", tili.lable_tili.text);

        PlayerPrefs.SetInt("TiLiNeed", 7);
        Frame();
        Assert.Equal("7/20", tili.lable_tili.text);

        PlayerPrefs.SetInt("wuxiantili", 1);
        Frame();
        Assert.Equal("无限体力", tili.lable_tili.text);
    }
}
