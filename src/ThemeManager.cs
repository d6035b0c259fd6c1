/*
 * Cycles level looks by swapping textures on three shared materials. Each ChangeTheme call applies
 * the theme at themeIndex modulo the list length and then advances the index, so with three themes
 * successive calls apply 0, 1, 2, 0. Start applies the first theme, and GameManager calls
 * ChangeTheme again before each race unless the custom-theme setting is on.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class LevelTheme
{
    public Texture sideTexture;
    public Texture groundTexture;
    public Texture bgTexture;
}
public class ThemeManager : MonoBehaviour
{
    public List<LevelTheme> themes;
    private int themeIndex;
    public Material sideMaterial;
    public Material groundMaterial;
    public Material bgMaterial;
    public static ThemeManager instance;
    // Start is called before the first frame update
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        ChangeTheme();
    }
    public void ChangeTheme()
    {
        LevelTheme theme = themes[themeIndex % themes.Count];
        sideMaterial.mainTexture = theme.sideTexture;
        groundMaterial.mainTexture = theme.groundTexture;
        bgMaterial.mainTexture = theme.bgTexture;
        themeIndex++;
    }
}
