/*
 * Shared helpers: an in-place random shuffle, the persistent data path, and loading a text asset
 * from Resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Utils
{
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1) {
            n--;
            // Range's integer upper bound is exclusive, so n + 1 lets k equal n. For example, with
            // 3 items, n = 2 picks k from 0..2, then n = 1 picks from 0..1; lists of 0 or 1 items
            // are untouched.
            int k = UnityEngine.Random.Range(0, n+1);
            T value = list[k];
            list[k] = list [n];
            list[n] = value;
        }
    }

	public static string getDataPath() {            
            return Application.persistentDataPath;        
    }
	public static string LoadConfig(string assetFile){
		// Resources.Load takes paths without extensions, so "levels.xml" becomes "levels". The
		// method returns null when no such text asset exists.
		if ( assetFile.EndsWith(".xml") ){
			assetFile = assetFile.Replace(".xml",string.Empty);
		}
        TextAsset textAsset = (TextAsset)Resources.Load(assetFile, typeof(TextAsset));
        if (textAsset == null) return null;

        return textAsset.text;
	}
}
