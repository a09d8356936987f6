/*
 * Keeps a death counter in PlayerPrefs with a default of zero. AddDead reports the death to
 * AdsController, then stores the old count plus one.
 */
using UnityEngine;

public class DeadController
{

    public static int GetCountDead()
    {
        return PlayerPrefs.GetInt(_nameCountDeadPrefs, 0);
    }
    public static void AddDead()
    {
        AdsController.AddDead();

        SetCountDead(GetCountDead() + 1);
    }
    public static void SetCountDead(int count)
    {
        PlayerPrefs.SetInt(_nameCountDeadPrefs, count);
    }

    static string _nameCountDeadPrefs = "count_dead_for_game";
}
