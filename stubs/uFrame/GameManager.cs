// Stand-in for the uFrame MVVM framework: the game manager and scene manager that boot a scene.
using System.Collections;
using UnityEngine;

public delegate void UpdateProgressDelegate(string message, float progress);

/// <summary>
/// Put one in the scene after the scene manager's object exists. Awake makes a fresh container, sets the
/// active scene manager (_SceneManager, else the scene's active SceneManager) and runs its Setup; Start runs
/// its Load as a coroutine on the scene manager.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameContainer _container;

    public SceneManager _SceneManager;

    public static GameContainer Container
    {
        get { return _container ?? (_container = new GameContainer()); }
        set { _container = value; }
    }

    public static SceneManager ActiveSceneManager { get; set; }

    public virtual void Awake()
    {
        Container = new GameContainer();
        ActiveSceneManager = _SceneManager != null ? _SceneManager : FindObjectOfType<SceneManager>();
        ActiveSceneManager.Setup();
    }

    public virtual void Start()
    {
        ActiveSceneManager.StartCoroutine(ActiveSceneManager.Load(null));
    }
}

public class SceneManager : MonoBehaviour
{
    public GameContainer Container
    {
        get { return GameManager.Container; }
    }

    /// <summary>Creates and registers the controllers and single view models.</summary>
    public virtual void Setup()
    {
    }

    public virtual IEnumerator Load(UpdateProgressDelegate progress)
    {
        yield break;
    }
}
