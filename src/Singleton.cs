/*
 * Base for components that should exist once. Awake stores the first instance in a static field
 * read through Instance. Later duplicates only log an error and skip OnAwake, and OnDestroy clears
 * the field when the stored instance is destroyed.
 */
using System.Collections;
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;
    protected bool initialized;

    public static bool Initialized
    {
        get { return instance != null && instance.initialized; }
    }
    public static T Instance
    {
        get { return instance; }
    }

    public void Awake()
    {
        if (instance != null)
        {
            Debug.LogErrorFormat("Duplicate singleton init attempted. " +
                "Existing instance is a component of: {0}. This is not supported.",
                instance.name);
            return;
        }

        instance = (T)this;
        OnAwake();
    }
    protected virtual void OnAwake() { }

    public void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Yields one frame at a time until an instance exists and its subclass has set initialized to
    /// true.
    /// </summary>
    public static IEnumerator WaitUntilInitialized()
    {
        while (instance == null || !instance.initialized)
        {
            yield return null;
        }
    }
}
