using System;
using System.Collections.Generic;

/// <summary>
/// The player's artefacts. Three artefacts make a collection; a completed collection gives its
/// bonus.
/// </summary>
public static class mCollections
{
    public enum typeId { C1, C2, C3, C4, C5, C6, C7, C8, C9, C10, C11, C12, C13 }

    public enum typeArtefactId
    {
        none,
        C1_1, C1_2, C1_3, C2_1, C2_2, C2_3, C3_1, C3_2, C3_3, C4_1, C4_2, C4_3, C5_1, C5_2, C5_3,
        C6_1, C6_2, C6_3, C7_1, C7_2, C7_3, C8_1, C8_2, C8_3, C9_1, C9_2, C9_3, C10_1, C10_2, C10_3,
        C11_1, C11_2, C11_3, C12_1, C12_2, C12_3, C13_1, C13_2, C13_3
    }

    // What a completed collection gives, by typeId: C8 doubles the artefact drop chance and C11
    // shortens cooldowns; C2 takes energy off a turret's price and C13 adds seconds to potions.
    private static readonly float[] kefs = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 2f, 1f, 1f, 0.8f, 1f, 1f };
    private static readonly float[] adds = { 0f, 10f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 2f };

    public static readonly HashSet<typeArtefactId> owned = new HashSet<typeArtefactId>();

    /// <summary>
    /// An artefact not owned yet, or none when all are.
    /// </summary>
    public static typeArtefactId GetRandomArtefact
    {
        get
        {
            List<typeArtefactId> left = new List<typeArtefactId>();
            foreach (typeArtefactId id in Enum.GetValues(typeof(typeArtefactId)))
            {
                if (id != typeArtefactId.none && !owned.Contains(id)) { left.Add(id); }
            }
            return left.Count == 0 ? typeArtefactId.none : left[UnityEngine.Random.Range(0, left.Count)];
        }
    }

    public static void GetArtefact(typeArtefactId id)
    {
        owned.Add(id);
    }

    public static string titleArtefact(typeArtefactId id)
    {
        int index = (int)id - 1;
        return "Artefact " + (index % 3 + 1) + " of collection " + (typeId)(index / 3);
    }

    private static bool isComplete(typeId collection)
    {
        for (int i = 1; i <= 3; i++)
        {
            if (!owned.Contains((typeArtefactId)((int)collection * 3 + i))) { return false; }
        }
        return true;
    }

    public static float kefAdd(typeId collection)
    {
        return isComplete(collection) ? kefs[(int)collection] : 1f;
    }

    public static float kefAddArtefacts(typeId collection)
    {
        return isComplete(collection) ? adds[(int)collection] : 0f;
    }
}
