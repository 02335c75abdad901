/*
 * Extension that tests whether a component can be treated as type T, subclasses included.
 */
using UnityEngine;

using DG.Tweening;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions

{
    public static bool IsSameOrSubclassOf<T>(this Component t) { 
        return t is T; 
    }   
} 

}
