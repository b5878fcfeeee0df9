// Stand-in for the NGUI widgets the scripts use: widgets keep their state, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public Font trueTypeFont;
    public int fontSize = 20;
    public int spacingY;
    // Each character is drawn half as wide as the font is high.
    public Vector2 printedSize => new Vector2(text.Length * fontSize * 0.5f, fontSize);
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour { public bool isEnabled = true; }
public class UIPanel : MonoBehaviour { public int depth; }
public class UIAnchor : MonoBehaviour { public bool runOnlyOnce = true; }

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 100f;
    // Lays the children out in one row, in their order.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in GetComponentsInChildren<Transform>())
            if (child.parent == transform) child.localPosition = new Vector3(cellWidth * i++, 0, 0);
    }
}

public class UILocalize : MonoBehaviour
{
    string localizeKey;
    public string key
    {
        get { return localizeKey; }
        set
        {
            localizeKey = value;
            GetComponent<UILabel>().text = Localization.Get(value);
        }
    }
}

public class UICamera : MonoBehaviour
{
    public static Camera mainCamera => Camera.main;
}

public static class UITooltip
{
    public static void ShowText(string text)
    {
        // Only prints the text, with newlines shown as " | ", and null just prints that it is
        // hidden. NGUI's UITooltip.ShowText shows the text in an on-screen tooltip and hides it on
        // null.
        Console.WriteLine(text == null ? "[Tooltip] hidden" : "[Tooltip] " + text.Replace("\n", " | "));
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        Vector3 pos = prefab.transform.localPosition, scale = prefab.transform.localScale;
        // Keeps the prefab's local position and scale. NGUI's AddChild resets the position to
        // zero, the rotation to identity and the scale to one.
        go.transform.parent = parent.transform;
        go.transform.localPosition = pos;
        go.transform.localScale = scale;
        go.layer = parent.layer;
        return go;
    }
}

/// <summary>Reads src/Resources/Localization.txt: first line KEY,English,..., then one key a line.</summary>
public static class Localization
{
    static string[] languages = new string[0];
    static Dictionary<string, string[]> table;
    public static string language = "English";

    public static void Load(TextAsset asset)
    {
        table = new Dictionary<string, string[]>();
        string[,] grid = CSVReader.SplitCsvGrid(asset.text);
        int columns = grid.GetLength(0);
        languages = new string[columns - 1];
        for (int c = 1; c < columns; c++) languages[c - 1] = grid[c, 0];
        for (int r = 1; r < grid.GetUpperBound(1); r++)
        {
            string[] row = new string[columns - 1];
            for (int c = 1; c < columns; c++) row[c - 1] = grid[c, r];
            if (!string.IsNullOrEmpty(grid[0, r])) table[grid[0, r]] = row;
        }
    }

    public static string Get(string key)
    {
        if (table == null) Load((TextAsset)Resources.Load("Localization"));
        if (!table.TryGetValue(key, out string[] row)) return key;
        int i = Array.IndexOf(languages, language);
        string value = i >= 0 && i < row.Length && !string.IsNullOrEmpty(row[i]) ? row[i] : row[0];
        return value.Replace("\\n", "\n");
    }
}
