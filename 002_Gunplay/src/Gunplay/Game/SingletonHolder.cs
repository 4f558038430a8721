/*
 * Lazily created shared holder that builds a GameObject carrying an UpdateBehaviour;
 * DoInitialization must run before UpdateBehaviour is used, and DoFinalization destroys both and
 * clears the flag.
 */
using UnityEngine; 
 
namespace Gunplay.Game  
{
  public class SingletonHolder  
  {
    //实例
    private static SingletonHolder instance;
    public static SingletonHolder Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new SingletonHolder();
        }
        return instance;
      }
    }

    //初始化标记
    public bool IsInitializationOver { get; private set; }

    //实例
    private GameObject SingletonHolderGobj = null;
    public UpdateScheduler UpdateScheduler { get; private set; }
    public CollisionScheduler CollisionScheduler { get; private set; }
    public UpdateBehaviour UpdateBehaviour { get; private set; }

    public SingletonHolder()
    {

    }

    /// <summary>
    /// Calling this twice creates a second GameObject and replaces the references to the first.
    /// </summary>
    public void DoInitialization()
    {
      SingletonHolderGobj = new GameObject("SingletonHolderGobj");
      UpdateBehaviour = SingletonHolderGobj.AddComponent<UpdateBehaviour>();
      IsInitializationOver = true;
    }

    public void DoFinalization()
    {
      // Removes the component and its GameObject; setting IsInitializationOver to false lets
      // DoInitialization build them again.
      GameObject.Destroy(UpdateBehaviour);
      GameObject.Destroy(SingletonHolderGobj);
      SingletonHolderGobj = null;
      IsInitializationOver = false;
    }
  }
}
