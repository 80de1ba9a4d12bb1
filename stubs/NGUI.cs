// Stand-in for NGUI: widgets that hold their state (text, sprite, fill, depth, colour, size),
// grids that order their children, and the NGUITools helpers. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI { public class Text : MonoBehaviour { } }

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget { public string text = ""; }

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget { }

public class UISpriteAnimation : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour { }

public class UIScrollView : MonoBehaviour { public void ResetPosition() { } }

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
    public void Refresh() { }
}

public class UIWrapContent : MonoBehaviour { public int itemSize = 100; }

public class UIInput : MonoBehaviour { public string value = ""; }

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;
    public Comparison<Transform> onCustomSort;

    public List<Transform> GetChildList()
    {
        List<Transform> list = transform.children.Where(t => t.gameObject.activeSelf).ToList();
        if (onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }

    // Orders the active children with onCustomSort and lays them out one cell apart.
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetParentRaw(null);
            list[i].SetParentRaw(transform);
            list[i].localPosition = new Vector3(0, -cellHeight * i, list[i].localPosition.z);
        }
    }
}

public static class SpringPanel
{
    public static void Begin(GameObject go, Vector3 pos, float strength) { go.transform.localPosition = pos; }
}

public static class Localization { public static string language = "English"; }

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.parent = parent.transform;
        return go;
    }

    public static T[] FindActive<T>() where T : Component
    {
        return PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }
}

// Stand-in for the UIReuseScrollView add-on: the grid keeps the data list and makes one cell a
// data item from the cell prefab the scene gives it.
public interface IReuseCellData { int Index { get; set; } }

public abstract class UIReuseScrollViewCell : MonoBehaviour
{
    public abstract void UpdateData(IReuseCellData CellData);
}

public class UIReuseScrollView : MonoBehaviour { }

public class UIReuseGrid : MonoBehaviour
{
    public UIReuseScrollViewCell cellPrefab;
    readonly List<IReuseCellData> dataList = new List<IReuseCellData>();
    readonly List<UIReuseScrollViewCell> cells = new List<UIReuseScrollViewCell>();

    public List<IReuseCellData> DataList { get { return dataList; } }
    public int MaxCellData { get { return dataList.Count; } }
    public List<UIReuseScrollViewCell> Cells { get { return cells; } }

    public void AddItem(IReuseCellData data, bool update = true)
    {
        dataList.Add(data);
        UIReuseScrollViewCell cell = NGUITools.AddChild(gameObject, cellPrefab.gameObject).GetComponent<UIReuseScrollViewCell>();
        cell.name = cellPrefab.name + "[ " + data.Index + " ]";
        cell.gameObject.SetActive(true);
        cells.Add(cell);
        if (update) cell.UpdateData(data);
    }

    public void RemoveItem(IReuseCellData data, bool update = true)
    {
        int i = dataList.IndexOf(data);
        if (i < 0) return;
        dataList.RemoveAt(i);
        UnityEngine.Object.Destroy(cells[i].gameObject);
        cells.RemoveAt(i);
        if (update) UpdateAllCellData();
    }

    public void ClearItem(bool update = true)
    {
        foreach (UIReuseScrollViewCell cell in cells) UnityEngine.Object.Destroy(cell.gameObject);
        cells.Clear();
        dataList.Clear();
    }

    public IReuseCellData GetCellData(int index) { return dataList.FirstOrDefault(d => d.Index == index); }

    public void UpdateAllCellData()
    {
        for (int i = 0; i < cells.Count; i++) cells[i].UpdateData(dataList[i]);
    }
}
