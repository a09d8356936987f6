/*
 * Recolours UI Text from the "Repaint" context menu. It scans every loaded scene's root objects
 * and the two prefab lists. Each Text climbs its parents until one contains its rect and has an
 * enabled Image. The text takes _textColor only if that Image's sprite name is in
 * _spritePanelNames. Texts under _alwaysRepaintPrefabList are coloured first in any case.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextRepainter : MonoBehaviour {

    [SerializeField]
    Color _textColor = new Color(1, 1, 1, 1);
    [SerializeField]
    List<GameObject> _prefabPanelList = new List<GameObject>();
    [SerializeField]
    List<GameObject> _alwaysRepaintPrefabList = new List<GameObject>();
    [SerializeField]
    List<string> _spritePanelNames = new List<string>();
	void Start () {
	}
	
	void Update () {
	}

    [ContextMenu("Repaint")]
    void ReplaceText()
    {
        List<GameObject> rootList = new List<GameObject>();
        // Covers every loaded scene, not only the active one.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            var roots = SceneManager.GetSceneAt(i).GetRootGameObjects();
            foreach (var it in roots)
            {
                rootList.Add(it);
            }
        }

        foreach (var it in rootList)
        {
            RepaintTexts(it.transform);
        }

        foreach (var it in _prefabPanelList)
        {
            RepaintTexts(it.transform);
        }

        foreach (var it in _alwaysRepaintPrefabList)
        {
            RepaintTexts(it.transform, true);
        }
    }

    /// <summary>
    /// The first test handles normal rects. The second uses min and max of each edge pair, so a
    /// rect with xMin greater than xMax is still compared by its true extent.
    /// </summary>
    bool Contain(Rect rectContains, Rect rectContained)
    {
        if (rectContains.xMin <= rectContained.xMin && rectContains.yMin <= rectContained.yMin &&
            rectContains.xMax >= rectContained.xMax && rectContains.yMax >= rectContained.yMax)
        {
            return true;
        }

        if (Mathf.Min(rectContains.xMin, rectContains.xMax) <= Mathf.Min(rectContained.xMin, rectContained.xMax) &&
            Mathf.Min(rectContains.yMin, rectContains.yMax) <= Mathf.Min(rectContained.yMin, rectContained.yMax) &&
            Mathf.Max(rectContains.xMin, rectContains.xMax) >= Mathf.Max(rectContained.xMin, rectContained.xMax) &&
            Mathf.Max(rectContains.yMin, rectContains.yMax) >= Mathf.Max(rectContained.yMin, rectContained.yMax))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Recurses upward until a suitable enclosing Image decides the colour or the hierarchy runs
    /// out. A null parent ends the recursion.
    /// </summary>
    void ChangeColor(Text text, RectTransform parent)
    {
        if (parent != null)
        {
            Vector2 vParentRectPos = new Vector2();

            RectTransform parentRectTransform = text.rectTransform;
            // Adds the x and y localPosition of the text and of each ancestor below parent, which
            // puts the text rect into parent's space. Rotation and scale are not taken into
            // account. For example, a text at (10,5) directly under the panel with rect
            // (-50,-15,100,30) becomes (-40,-10,100,30). The loop ends only if parent is an
            // ancestor of the text.
            do
            {
                vParentRectPos += new Vector2(parentRectTransform.localPosition.x, parentRectTransform.localPosition.y);
                parentRectTransform = parentRectTransform.parent.GetComponent<RectTransform>();
            }
            while (parentRectTransform != parent);

            Rect parentRect = parent.rect;
            Rect textRect = new Rect(text.rectTransform.rect.xMin + vParentRectPos.x, text.rectTransform.rect.yMin + vParentRectPos.y, 
                text.rectTransform.rect.width, text.rectTransform.rect.height);
            if (Contain(parentRect, textRect))
            {
                if (parent.GetComponent<Image>() != null && parent.GetComponent<Image>().enabled)
                {
                    if (parent.GetComponent<Image>().sprite != null && IsInNamelist(parent.GetComponent<Image>().sprite.name))
                    {
                        text.color = _textColor;
                    }
                    else
                    {
                        // An enabled Image with a sprite not in the list stops the climb, and the
                        // text keeps its colour.
                        return;
                    }
                }
                else
                {
                    // Panels with no enabled Image are passed over, and the next ancestor is
                    // tested.
                    ChangeColor(text, parent.parent as RectTransform);
                }
            }
            else
            {
                ChangeColor(text, parent.parent as RectTransform);
            }
        }
    } 

    void RepaintTexts(Transform trns, bool alwaysRepaint = false)
    {
        List<Text> textsList = FindAllComponents<Text>(trns);
        foreach (var it in textsList)
        {
            if(alwaysRepaint)
            {
                // This sets the colour before the parent check, so these texts are recoloured even
                // when no listed panel encloses them.
                it.color = _textColor;
            }
            // The cast assumes every Text's parent has a RectTransform.
            RectTransform parent = (RectTransform)(it.rectTransform.parent);
            ChangeColor(it, parent);
        }
    }



    /// <summary>
    /// Collects T from trns and then from each child, where it also recurses into that child.
    /// </summary>
    List<T> FindAllComponents<T>(Transform trns)
    {
        List<T> objects = new List<T>();
        if (trns.GetComponent<T>() != null)
        {
            objects.Add(trns.GetComponent<T>());
        }
        for (int i = 0; i < trns.childCount; i++)
        {
            Transform current = trns.GetChild(i);
            
            if (current.GetComponent<T>() != null)
            {
                objects.Add(current.GetComponent<T>());
            }
            List<T> childComponents = FindAllComponents<T>(current);
            foreach (var it in childComponents)
            {
                objects.Add(it);
            }
        }
        return objects;
    }


    bool IsInNamelist(string name)
    {
        // Needs an exact name match. Find returns null for a string that is not found.
        if (_spritePanelNames.Find(x => x == name) != null)
        {
            return true;
        }
        return false;
    }
}
