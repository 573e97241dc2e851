using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the scenes as a player would.
/// </summary>
public class JobTests : Play
{
    private static string Count(string text, string line) { return text.Split('\n').Count(l => l.StartsWith(line)).ToString(); }

    [Fact]
    public void MainMenuDropsSixBundlesThenAKeyOpensTheShop()
    {
        Load(0);
        Run("press Return", "wait 28");
        Assert.NotNull(Find("MainMenu"));
        Assert.Equal("30", (Item.All.Count + int.Parse(Count(output.ToString(), "[sound] explosion"))).ToString());
        Run("press Mouse0");
        Assert.Null(ShopCounter.Instance);
        Run("press Return");
        Assert.NotNull(ShopCounter.Instance);
    }

    [Fact]
    public void CreditsListTheAssetsAndOpenTheirLinks()
    {
        Load(0);
        Assert.Null(Find("CreditsList"));
        Run("click CreditsButton");
        Assert.Equal("Shop music by A. Composer", Find("AssetName").GetComponent<Text>().text);
        Assert.NotNull(Find("LicenseIcon", 1));
        Assert.Null(Find("LicenseIcon", 2));
        Run("click AssetName 2", "click LicenseName 1", "click WebsiteButton", "click CreditsButton");
        Assert.Contains("[open url] https://example.org/crate-model\n[open url] https://creativecommons.org/licenses/by/4.0/\n[open url] https://example.org\n", output.ToString());
        Assert.Null(Find("CreditsList"));
    }

    [Fact]
    public void SoundPlaysSamplesAndTheMusicOfTheScene()
    {
        Load(0);
        Run("click SoundToggle", "click SoundToggle");
        Assert.Contains("[sound] menu music", output.ToString());
        Assert.Equal("2", Count(output.ToString(), "[sound] toggle click"));
        var handle = AudioManager.Instance.Play(Find("AudioManager").GetComponent<AudioScene>().Music);
        handle.Pause();
        Assert.False(handle.IsPlaying);
        handle.Resume();
        Assert.True(handle.IsPlaying);
        handle.Stop();
        Assert.False(handle.IsValid);

        Load(1);
        Run("wait 5.5");
        Assert.Matches(@"\[sound\] shop ambience.*\n(.*\n)*\[sound\] shop music", output.ToString());
        Assert.DoesNotContain(Find("AudioManager").GetComponents<AudioSource>(), s => s.clip?.name == "shop ambience" && s.isPlaying);
    }

    [Fact]
    public void DayIssuesOrdersToCustomersAndEndsWhenAllAreSold()
    {
        Load(1);
        Run("wait 3.2");
        Assert.Equal("Day 1", Find("MessagePrompt").GetComponent<Text>().text);
        Run("wait 5");
        Assert.Null(Find("MessagePrompt"));
        var (npc, slot) = Waiting().Single();
        var icons = slot.ui.GetComponentsInChildren<Image>();
        Assert.Equal(npc.Order.items.Where(i => i != null).Select(i => $"{i.shape} icon"), icons.Select(i => i.sprite.name));

        Run("wait 14");
        Assert.Equal(3, Waiting().Length);
        Assert.Equal(NPCAI.State.WANDER, Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<NPCAI>()).Single(ai => ai != null && ai.CurrentState != NPCAI.State.WAIT_AT_SLOT).CurrentState);
        for (int day = 0; day < 2; day++)
        {
            foreach (var waiting in Waiting())
            {
                foreach (var item in waiting.npc.Order.items.Where(i => i != null))
                {
                    item.Spawn(waiting.slot.transform.position, null);
                }
                ShopCounter.Instance.OnItemPlaced(null);
            }
            Run("wait 8");
        }
        Assert.Contains("[text] MessagePrompt: Day Complete\n", output.ToString());
        Run("wait 7");
        Assert.Equal(1, ShopCounter.Instance.PhaseIndex);
        Assert.Contains("[text] MessagePrompt: Get ready\n", output.ToString());
        Assert.Contains("[text] MessagePrompt: Day 2\n", output.ToString());
    }
}
