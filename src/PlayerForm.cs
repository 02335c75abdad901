/*
 * Lists five player forms, numbered 0 to 4, from full down to seed.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public enum PlayerForm
{
    full = 0,
    threeQuarter = 1,
    half = 2,
    quarter = 3,
    seed = 4
}
