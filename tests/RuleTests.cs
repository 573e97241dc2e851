/*
 * Checks single rules of the shop, mostly by loading the shop scene and either calling a method on
 * prepared state or driving the game with commands; one builds an ItemData with no scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on, where a fault would not show in JobTests.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void DiscontentGrowsFasterWithMoreOpenOrders()
    {
        Load(1);
        var counter = ShopCounter.Instance;
        // Indexed by open orders: 0 gives -1, 1 to 2 give 0.1, 3 to 4 give 0.15, 5 to 8 give 0.25
        // and 9 gives 0.66, all compared exactly.
        float[] rates = { -1f, 0.1f, 0.1f, 0.15f, 0.15f, 0.25f, 0.25f, 0.25f, 0.25f, 0.66f };
        for (int open = 0; open < rates.Length; open++)
        {
            counter.pendingOrders.Clear();
            counter.pendingOrders.AddRange(Enumerable.Range(0, open).Select(i => new ItemOrder()));
            Assert.Equal(rates[open], counter.GetDiscontentGrowthRate());
        }
    }

    [Fact]
    public void AnOrderHoldsAtMostTwoBombs()
    {
        Load(1);
        var data = ItemBundleSpawner.Instance.itemData;
        data.phaseOneItems = new[] { data.allItems[4] };
        var phases = (Phase[])typeof(ShopCounter).GetField("phases", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ShopCounter.Instance);
        phases[0].threeStackChance = 1f;
        Run("wait 5.5");
        // With only allItems[4] in the phase-one pool and a three-stack certain, the third entry
        // still comes out as allItems[0], so an order holds at most two of that item.
        Assert.Equal(new[] { data.allItems[4], data.allItems[4], data.allItems[0] }, ShopCounter.Instance.pendingOrders.Single().items);
    }

    [Fact]
    public void GetItemForPhaseDrawsThePhaseFourPoolAtIndexThree()
    {
        var data = ScriptableObject.CreateInstance<ItemData>();
        data.allItems = new Item[1];
        data.phaseFourItems = new[] { new GameObject("Tire").AddComponent<Item>() };
        // Phase indices count from 0: 3 reads the phase four pool, and 4 has no pool and gives
        // null.
        Assert.NotNull(data.GetItemForPhase(3));
        Assert.Null(data.GetItemForPhase(4));
    }

    [Fact]
    public void ReleasedItemSnapsOnlyToAFreeSlotItOverlaps()
    {
        Load(1);
        var slot = ShopCounter.Instance.Slots[1].transform;
        Player.Instance.transform.position = slot.position + new Vector3(0.5f, 0f, -2.5f);
        var box = ItemBundleSpawner.Instance.itemData.allItems[0];
        var first = box.Spawn(Player.Instance.transform.position - Vector3.forward, null);
        var second = box.Spawn(Player.Instance.transform.position - Vector3.forward, null);
        Run("press Mouse0", "press Mouse0");
        // The first box snaps exactly onto the free slot; the second finds the slot taken and
        // stays where it was released, 0.5 to the side like the player.
        Assert.Equal(slot.position, first.transform.position);
        Run("press Mouse0", "press Mouse0");
        Assert.Equal(slot.position.x + 0.5f, second.transform.position.x, 3);
        Assert.Null(ShopCounter.Instance.GetSlotToSnapTo(new Vector3(0f, 1f, 1.2f)));
    }

    [Fact]
    public void JumpPressedInTheAirFiresOnLandingOnlyWithinItsBuffer()
    {
        // A second press 0.2 s after the first jumps again on landing; one at 0.13 s comes too
        // early and is dropped, so the peak stays 0.
        Assert.True(PeakAfterSecondPress(0.2f) > 0.3f);
        Assert.Equal(0f, PeakAfterSecondPress(0.13f));
    }

    private float PeakAfterSecondPress(float delay)
    {
        Load(1);
        // The first press and the second press together always span 0.3 s, and then 30 frames (0.5
        // s) of heights are sampled.
        Run("wait 0.5", "press Space", $"wait {delay}", "press Space", $"wait {0.3f - delay}");
        float peak = 0f;
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame(1f / 60f);
            peak = Mathf.Max(peak, Player.Instance.transform.position.y);
        }
        return peak;
    }

    [Fact]
    public void EscapeClosesTheBundlePopupWithNothingChosen()
    {
        Load(1);
        Run("press Mouse0", "wait 0.1");
        Run("press Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("BundlePopup(Clone)"));
        // Closing the popup with Escape drops no items.
        Assert.Empty(Item.All);
    }

    [Fact]
    public void MutedSampleIsNotPlayed()
    {
        Load(0);
        var sample = ScriptableObject.CreateInstance<AudioSample>();
        Set(sample, "m_Mute", true);
        Set(sample, "m_Sources", new[] { new AudioClip("muted", 1f) });
        // A muted sample gives no handle from Play, and PlayOnce prints nothing.
        Assert.Null(AudioManager.Instance.Play(sample));
        AudioManager.PlayOnce(sample);
        Assert.DoesNotContain("[sound] muted", output.ToString());
    }
}
