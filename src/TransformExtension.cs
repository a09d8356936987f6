/*
 * Groups every descendant of a transform under new top-level objects. Each group is named after
 * the descendant with any bracketed suffix such as (1) removed, so numbered copies of one object
 * share a parent. SortChildrens picks the method from SortingType, and UnionSorting renames and
 * re-parents in one pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

//Сортирует объекты внутри префаба. по нескольким принципам:
//Объединение одинаковых объектов - объединяет в папки одинаковых по имени, которые имеют постфиксы (1),(2) и тд
//Сортировка по имени
public static class TransformExtension
{
    public static void SortChildrens(this Transform tform, SortingType sortingType)
    {
        switch (sortingType)
        {
            case SortingType.Union:
                UnionSorting(tform);
                break;
            case SortingType.ByName:
                break;
            default:
                break;
        }
    }

    private static void UnionSorting(Transform tform)
    {
        // The list is filled before any group is created, so the new groups are never regrouped.
        // GetComponentsInChildren also returns grandchildren.
        List<Transform> childrens = new List<Transform>();
        // Groups created so far, looked up by name so each stripped name gets exactly one parent.
        List<Transform> parents = new List<Transform>();

        //cache all childrens
        childrens.AddRange(tform.GetComponentsInChildren<Transform>());

        //Remove parent transform from list 
        childrens.Remove(tform);

        for (int i = 0; i < childrens.Count; i++)
        {
            // For example, "Tree (2)" loses "(2)" and then all spaces, becoming "Tree". That joins
            // it with an unnumbered "Tree". Names with no match keep their spaces.
            string pattern = @"[()]\d+[()]|[()]\w+[()]";

            Regex reg = new Regex(pattern);
            if (reg.IsMatch(childrens[i].name))
                childrens[i].name = Regex.Replace(childrens[i].name, pattern, string.Empty).Replace(" ", string.Empty);

            //checking parent havngs child name
            Transform childParent = parents.Find(x => x.name == childrens[i].name);

            //if parent not existes create it
            if (childParent == null)
            {
                childParent = new GameObject(childrens[i].name).transform;
                childParent.SetParent(tform);
                parents.Add(childParent);
            }
            // Even deeper descendants and single copies end up one level below tform, inside their
            // own group.
            childrens[i].SetParent(childParent);

        }
    }

    private static void SortingByName()
    {

    }
}
