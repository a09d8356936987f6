/*
 * Sets the attached Text to the localized string for Key and, when an Underline is present, points
 * it at the last two words.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class XLocalizeMod : MonoBehaviour
{
    #region Fields

    public string Key;
    [HideInInspector]
    public string filePath;

    #endregion

    void Start()
    {

        LoadKey();
    }

    public void LoadKey()
    {
        if (GetComponent<Text>() != null)
        {
            string text = XLocalization.Get(gameObject, Key);
            GetComponent<Text>().text = text;

            // Two backward searches find the second-last space. In "read our policy" they find 8
            // and then 4, which gives an underline from 5 to 15 that covers "our policy".
            int index = text.LastIndexOf(" ", StringComparison.Ordinal);
            if (index != -1)
                index = text.LastIndexOf(" ", index - 1, StringComparison.Ordinal);

            Underline underline = GetComponent<Underline>();
            if (underline != null)
            {
                underline.underlineStart = index + 1;
                underline.underlineEnd = text.Length;
            }
        }
    }

}
