/*
 * Shared harness for the test classes: Load captures console output, seeds randomness, resets the
 * time scale, loads a scene and runs one 1/60 s frame; Run hands each typed command to Program.Run
 * in order; Find, Set and Waiting read and change the loaded scene.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene of example/ and plays it with the start's typed commands, reading what it prints.
/// </summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected void Load(int scene, int seed = 1)
    {
        System.Console.SetOut(output);
        // Resets what an earlier test may have left behind: the random sequence and a paused time
        // scale.
        Random.InitState(seed);
        Time.timeScale = 1f;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame(1f / 60f);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string name, int n = 1)
    {
        // n counts from 1 among active objects of that name; no such object gives null.
        return Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
    }

    protected static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    protected (NPC npc, ShopCounterSlot slot) FirstCustomerAtTheCounter()
    {
        Load(1);
        Run("wait 9");
        return Waiting().Single();
    }

    /// <summary>
    /// Customers waiting at the counter, each with the slot it stands at.
    /// </summary>
    protected static (NPC npc, ShopCounterSlot slot)[] Waiting()
    {
        // Pairs each waiting customer with the slot whose waiting spot is nearest by squared
        // distance.
        return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<NPC>()).Where(n => n != null && n.AI.CurrentState == NPCAI.State.WAIT_AT_SLOT)
            .Select(n => (n, ShopCounter.Instance.Slots.OrderBy(s => (s.waitingSpot.position - n.transform.position).sqrMagnitude).First()))
            .ToArray();
    }
}
