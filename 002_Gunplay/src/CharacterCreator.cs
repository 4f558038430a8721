/*
 * Loads character prefabs from Unity Resources and prepares spawned character objects. The
 * controller prefab is loaded on first access and kept in a static field. Model prefabs are loaded
 * through ResourceLoader from a subfolder taken from the model name, and CreateModel then
 * instantiates them. InitializeForSingle replaces TrueSync fixed-point colliders with native Unity
 * trigger colliders and initializes every TSTransform and TSTransform2D, seeding the root ones
 * from the object's Unity pose. InitializeForPVP does nothing, so objects prepared for PVP keep
 * their TrueSync colliders.
 */
using System;
using System.Collections.Generic;
using Gunplay.Game;
using EvtaRio.Library;
using UnityEngine;

using TrueSync;

public class CharacterCreator
{
    public static Dictionary<string, GameObject> modelCacheDict = new Dictionary<string, GameObject>();
    private const string CHARACTER_CONTROLLER_PATH = "Prefab/Character/CharacterInputController";
    public const string CHARACTER_MODEL_PATH = "Prefab/Character";
    /// <summary>
    /// The format pads an index to three digits, so 7 becomes "Char007".
    /// </summary>
    private const string CHARACTER_MODEL_NAME = "Char{0:000}";
    /// <summary>
    /// Upper bound used by GetSafeCharacterID; any larger ID falls back to 1.
    /// </summary>
    private const int MAX_CHARACTER_INDEX = 3;
    private static GameObject _GobjController;

    public static GameObject GobjController
    {
        get
        {
            // Resources.Load returns null for a missing path, so a failed load is retried on every
            // access until a prefab is found.
            if (_GobjController == null)
            {
                _GobjController = Resources.Load(CHARACTER_CONTROLLER_PATH) as GameObject;
            }
            return _GobjController;
        }
    }

    /// <summary>
    /// The clone is made from prefab alone; modelName does not affect the result.
    /// </summary>
    public static GameObject CreateModel(string modelName, UnityEngine.Object prefab)
    {
        GameObject go = null;
        go = UnityEngine.Object.Instantiate(prefab as GameObject) as GameObject;
        return go;
    }

    /// <summary>
    /// Loads the model prefab.
    /// </summary>
    /// <param name="OnLoadCompleteCallback">((obj) => Debug.Log(obj.name))</param>
    public static void LoadModelPrefabAsync(string modelName, Action<string, UnityEngine.Object> OnLoadCompleteCallback)
    {
        // The text before the first underscore names the subfolder: "Char_001" loads from
        // "Prefab/Character/Char/", and a name with no underscore uses the whole name as the
        // folder.
        string[] mStr = modelName.Split('_');
        var function = mStr[0];

        var path = string.Format("{0}/{1}/", CHARACTER_MODEL_PATH, function);
        // The wrapper lets callers pass a null callback without a check at the call site.
        ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, path, modelName, (pName, pObj)
                => { 
                    if (OnLoadCompleteCallback != null)
                    {
                        OnLoadCompleteCallback(pName, pObj);
                    }
                });
    }

    public static void InitializeForPVP(GameObject gobj)
    {
    }

    public static void InitializeForSingle(GameObject gobj)
    {
        TSBoxCollider[] tsbcs = gobj.GetComponentsInChildren<TSBoxCollider>(true);
        if (tsbcs != null)
        {
            for (int i = 0; i < tsbcs.Length; i++)
            {
                TSBoxCollider tsbc = tsbcs[i];
                // Each replacement collider goes on the same GameObject as its TrueSync collider,
                // with center and size converted from fixed-point.
                BoxCollider bc = tsbc.gameObject.AddComponent<BoxCollider>();
                bc.center = tsbc.Center.ToVector();
                bc.size = tsbc.size.ToVector();

                // Unity raises trigger events only when a Rigidbody is involved, so solid TrueSync
                // colliders get a kinematic one, which moves with the object and takes no physics
                // forces.
                if (!tsbc.isTrigger)
                {
                    if (bc.GetComponent<Rigidbody>() == null)
                    {
                        Rigidbody rb = bc.gameObject.AddComponent<Rigidbody>();
                        rb.isKinematic = true;
                    }
                }

                bc.isTrigger = true;

                // Destroy is deferred to the end of the frame, so the TrueSync collider is removed
                // after its values have been copied.
                UnityEngine.Object.Destroy(tsbc);
            }
        }

        TSSphereCollider[] tssobj = gobj.GetComponentsInChildren<TSSphereCollider>(true);
        if (tssobj != null)
        {
            for (int i = 0; i < tssobj.Length; i++)
            {
                TSSphereCollider tss = tssobj[i];
                SphereCollider ss = tss.gameObject.AddComponent<SphereCollider>();
                ss.center = tss.Center.ToVector();
                ss.radius = tss.radius.AsFloat();

                if (!tss.isTrigger)
                {
                    if (ss.GetComponent<Rigidbody>() == null)
                    {
                        Rigidbody rb = ss.gameObject.AddComponent<Rigidbody>();
                        rb.isKinematic = true;
                    }
                }

                ss.isTrigger = true;

                UnityEngine.Object.Destroy(tss);
            }
        }

        // The Unity pose is read first and written into the root TSTransform after Initialize, so
        // the fixed-point transform starts where the object was placed.
        TSVector pos = gobj.transform.position.ToTSVector();
        TSQuaternion rote = gobj.transform.rotation.ToTSQuaternion();


        TSTransform trans = gobj.GetComponent<TSTransform>();
        if (trans != null)
        {
            trans.Initialize();

            trans.position = pos;
            trans.rotation = rote;
        }

        // GetComponentsInChildren includes the object itself, so the root is skipped by reference
        // to avoid a second Initialize. Unlike the collider searches, this one omits inactive
        // children.
        TSTransform[] tsTrans = gobj.GetComponentsInChildren<TSTransform>();
        if (tsTrans != null)
        {
            for (int i = 0, cnt = tsTrans.Length; i < cnt; i++)
            {
                TSTransform tsTran = tsTrans[i];
                if (tsTran != trans)
                {
                    tsTran.Initialize();
                }
            }
        }

        TSTransform2D tran2D = gobj.GetComponent<TSTransform2D>();
        if (tran2D != null)
        {
            tran2D.Initialize();

            tran2D.position = new TSVector2(pos.x, pos.y);
            // Only the Euler z angle, in degrees, carries over to 2D; a rotation of 90° about z
            // gives 90.
            tran2D.rotation = (FP)rote.ToQuaternion().eulerAngles.z;
        }

        TSTransform2D[] tsTrans2D = gobj.GetComponentsInChildren<TSTransform2D>();
        if (tsTrans2D != null)
        {
            for (int i = 0, cnt = tsTrans2D.Length; i < cnt; i++)
            {
                TSTransform2D tsTran = tsTrans2D[i];
                if (tsTran != tran2D)
                {
                    tsTran.Initialize();
                }
            }
        }
    }

    /// <summary>
    /// IDs above 3 become 1, so 5 gives 1 and 3 stays 3; zero and negative IDs pass through
    /// unchanged.
    /// </summary>
    private static int GetSafeCharacterID(int characterID)
    {
        if (characterID > MAX_CHARACTER_INDEX)
        {
            characterID = 1;
        }

        return characterID;
    }
}
