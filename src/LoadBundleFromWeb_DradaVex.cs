/*
 * Shows a large on-screen button. Pressing it loads bundle.unity3d from the assets folder inside
 * the application package, through Unity's cache, and instantiates the bundle's main asset.
 */
using System.Collections;
using UnityEngine;

public class LoadBundleFromWeb_DradaVex : MonoBehaviour
{
    private string path;

    void Awake()
    {
        path = "jar:file://" + Application.dataPath + "!/assets/bundle.unity3d";
    }

    void OnGUI()
    {
         //단일 리소스
        if (GUI.Button(new Rect(0, 0, 500, 500), "LoadAsset"))
        {
            StartCoroutine(LoadAsset(path, 1));
        }
    }

    //이미지 등의 단일 리소스
    IEnumerator LoadAsset(string path, int version)
    {
        // Waits until the caching system is ready, because LoadFromCacheOrDownload needs it.
        while (!Caching.ready)
            yield return null;

        // With version 1, a cached copy is reused for as long as the version number stays the
        // same.
        using (WWW asset = WWW.LoadFromCacheOrDownload(path, version))
        {
            yield return asset;

            if (asset.error != null)
            {
                Debug.Log("error : " + asset.error.ToString());
            }
            else
            {
                GameObject bundleObject = (GameObject)Instantiate(asset.assetBundle.mainAsset);
                // Unload(false) frees the bundle's data but keeps the object that was just
                // instantiated.
                asset.assetBundle.Unload(false);
            }
        }
    }
}
