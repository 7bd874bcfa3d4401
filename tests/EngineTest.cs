using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, and runs frames of 0.02 s through the engine stand-in.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
    }

    protected static void Steps(int frames, params KeyCode[] held)
    {
        for (int i = 0; i < frames; i++) { Engine.Step(held); }
    }

    protected static GameObject[] Copies(GameObject template) =>
        Engine.Objects.Where(o => o.name == template.name + "(Clone)").ToArray();

    protected static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }
}
