/*
 * Builds a panel of snapshot rows and reshuffles it over several rounds. On first use
 * GenerateSnapshot creates sixteen random rows plus one target row. Each call after that gives new
 * random ids to rows that are neither the target nor in persist, lights up the other rows after
 * round zero, shuffles their display order and fades them in one after another. Round zero fills
 * persist with up to maxRound rows, and each later round drops up to six of them. A later round
 * that finds persist already empty makes the target clickable. Every call reports the map
 * coordinates and the round to MissionCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GeneralSnapshot : SatelliteSnapshot
{
    public GeneralSnapshotRow rowObj;
    public List<GeneralSnapshotRow> rows;
    public List<GeneralSnapshotRow> persist;
    public GeneralSnapshotRow target;

    public void Reset()
    {
        // Destroying every row also empties rows, so the next GenerateSnapshot builds a fresh set
        // of rows and a fresh target.
        ClearSnapshot();
        round = 0;
    }


    public override void GenerateSnapshot(int nmbRound, string value)
    {
        maxRound = nmbRound;

        if (rows.Count == 0)
        {
            // The bound i <= 15 creates sixteen rows. The target is added afterwards, so rows
            // holds seventeen.
            for (int i = 0; i <= 15; ++i)
            {
                var g = Instantiate(rowObj);
                g.transform.SetParent(this.transform,false);
                g.type = value;
                rows.Add(g);
            }
        }
        // Unity's null check is also true for a destroyed object, so a target destroyed by
        // ClearSnapshot is recreated here using the values stored by SetTarget.
        if(target == null)
        {
            target = Instantiate(rowObj);
            target.transform.SetParent(this.transform,false);
            target.SetId(targetUser, targetAdress);
            target.type = value;
            rows.Add(target);
        }

        // générer rows
        int id =0;
        foreach(GeneralSnapshotRow row in rows)
        {
            row.Hide();
            // The target and persisted rows keep their ids. From round one onward they are shown
            // in the active colour, while every other row gets a new random id and the default
            // colour.
            if(row != target && !persist.Contains(row))
            {
               row.AssignRandomId();
               row.SetRowDefault();    
            }
            else if(round > 0)
            {
                row.SetRowActive();
            }

            // Only round zero fills persist, taking non-target rows in list order until maxRound
            // is reached. For example, maxRound 3 keeps the first three rows.
            if(row != target && round == 0 && persist.Count < maxRound)
            {
                persist.Add(row);
            }     
            
            // A random sibling index changes only the on-screen order. The rows list keeps its
            // order, so persist selection and fade timing are unaffected.
            row.transform.SetSiblingIndex((Random.Range(0,rows.Count)));
            // Fade-ins are staggered by 0.05 s per row, so the eleventh row (id 10) starts after
            // 0.5 s.
            row.FadeIn(id* 0.05f);
            
            id++;
        }

        if(round > 0)
        {
            if(persist.Count > 0)
            {
                int nbr = 6;
                // Mathf.Min keeps RemoveRange within bounds when fewer than six rows remain; for
                // example, four persisted rows are all removed at once.
                persist.RemoveRange(0, Mathf.Min(nbr,persist.Count));
            }
            else 
            {
                target.isClickable = true;
            }
            
        }

        var arguments = new Dictionary<string, string>();
        arguments.Add("command", "satellite-snapshot");
        arguments.Add("lat", SatelliteView.GetInstance().latitude.ToString());
        arguments.Add("lon", SatelliteView.GetInstance().longitude.ToString());
        arguments.Add("round", round.ToString());
        MissionCenter.GetInstance().RegisterSuccessfulCommand(arguments);

        // The round is incremented after the report, so the first report carries round 0.
        round++;
    }

    public void ClearSnapshot()
    {
        
        foreach(GeneralSnapshotRow row in rows)
        {
            Destroy(row.gameObject);
        }
        rows.Clear();
    }
    
    /// <summary>
    /// Only stores the values. They reach a row when GenerateSnapshot next creates the target.
    /// </summary>
    public void SetTarget(string user,string value)
    {
         targetUser = user;
         targetAdress = value;
    }
}
