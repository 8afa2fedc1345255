/*
 * Extension that reports whether a value Equals any of the listed values; a null reference-type
 * receiver throws.
 */
using UnityEngine;

public static class Helper {
    public static bool IsIn<T>(this T obj, params T[] collection){
        foreach (T curObj in collection){
            if (obj.Equals(curObj))
                return true;
        }
        return false;
    }
}
