/*
 * Lays out a grid with one cell per weekday and hour, then places a marker into the matching cell
 * for each database record. Hovering a marker calls ActivateMac, which highlights every entry with
 * that address and dims the rest; leaving the marker calls ResetGraphState. RefreshDatabase
 * destroys the earlier markers before creating new ones, so entries only holds markers for the
 * latest database. The cells are built in Start, so they must exist before RefreshDatabase can
 * place anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AircrackGraph : MonoBehaviour
{
    public CanvasGroup warning;
    public Transform grid;
    public AircrackGraphCell cellObj;
    public AircrackGraphEntry entryObj;

    [HideInInspector]
    public List<AircrackGraphCell> cells = new List<AircrackGraphCell>();

    [HideInInspector]
    public List<AircrackGraphEntry> entries = new List<AircrackGraphEntry>();

    private void Start()
    {
        BuildGrid();
    }
    private void BuildGrid()
    {
        // The names and spelling must match AircrackDbEntry's day strings, because ids are built
        // as "Day-hour" with no padding, e.g. "Tue-7".
        var days = new List<string>() { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        foreach (string d in days)
        {
            for (int h = 0; h <= 23; h++)
            {
                // 7 days times 24 hours gives 168 cells, stored in day-then-hour order.
                AircrackGraphCell cell = Instantiate(cellObj) as AircrackGraphCell;
                // Passing false keeps the prefab's local layout values, so the grid's layout
                // positions the cell.
                cell.transform.SetParent(grid, false);
                cell.id = d + "-" + h;
                cells.Add(cell);
            }
        }
    }
    public void RefreshDatabase(List<AircrackDbEntry> database)
    {
        // Killing the running fade first keeps an earlier tween from fighting this one.
        DOTween.Kill(warning, false);
        warning.DOFade(0, 0.2f);

        ClearEntries();
        foreach (AircrackDbEntry e in database)
        {
            AircrackGraphEntry entry = Instantiate(entryObj) as AircrackGraphEntry;
            // Each record needs a day from the list above and an hour from 0 to 23; for any other
            // pair GetCellById returns null.
            entry.transform.SetParent(GetCellById(e.day + "-" + e.hour).transform, false);
            entry.mac = e.mac;
            entry.vendor = e.vendor;
            entry.graph = this;

            entries.Add(entry);
        }
    }
    /// <summary>
    /// Scans all 168 cells in order and returns the first whose id matches, or null when none does.
    /// </summary>
    public AircrackGraphCell GetCellById(string id)
    {
        foreach(AircrackGraphCell ce in cells)
        {
            if (ce.id == id)
            {
                return ce;
            }
        }
        return null;
    }
    public void ClearEntries()
    {
        foreach(AircrackGraphEntry e in entries)
        {
            // Unity's null comparison skips markers whose objects are already destroyed.
            if (e != null)
            {
                Destroy(e.gameObject);
            }
        }
        entries.Clear();
    }
    public void ResetGraphState()
    {
        foreach (AircrackGraphEntry e in entries)
        {
            e.Deactivate();
            e.FadeIn();
        }
    }
    public void ActivateMac(string mac)
    {
        foreach (AircrackGraphEntry e in entries)
        {
            // The comparison is plain string equality, so every record with the same address
            // lights up together.
            if(mac == e.mac)
            {
                e.Activate();
                e.FadeIn();
            }else
            {
                e.Deactivate();
                e.FadeOut();
            }
        }
    }
}
