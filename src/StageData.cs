/*
 * Lazily parses comma-separated rows from the static stringData into a singleton list of
 * StageDataClass entries, then serves per-category queries over that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class StageData{

	public StageData() {
	}

	[HideInInspector]
	public List<StageDataClass> list;
    static StageData instance;
    static string[] stringData;

    public static StageData Instance {
		get { 
            if (instance == null) {
                instance = new StageData ();
                instance.list = new List<StageDataClass>();
                // Each row needs at least five fields; shorter rows are skipped, but i still
                // counts them, so the stored index is the row's position in stringData.
                for (int i = 0; i < stringData.Length; i++) {
                    string stageData = stringData[i];
                    string[] d = stageData.Split(',');
                    if (d.Length > 4)
                    {
                        string[] v = d[4].Split('.');
                        string[] s = v[0].Split('_');
                        // Field 4 becomes a grid: '.' separates rows and '_' separates columns,
                        // with the column count taken from the first row. For "1_2.3_4" that gives
                        // {{1,2},{3,4}}.
                        int[,] l = new int[v.Length, s.Length];
                        for (int j = 0; j < v.Length; j++)
                        {
                            string[] a = v[j].Split('_');
                            // A row whose column count differs from the first row's is skipped,
                            // and its cells stay 0.
                            if (a.Length != s.Length)
                            {
                                continue;
                            }
                            for (int k = 0; k < a.Length; k++)
                            {
                                l[j, k] = int.Parse(a[k]);
                            }
                        }
                        // Fields 0 and 3 are one-based in the data and stored zero-based.
                        StageDataClass sd = new StageDataClass(int.Parse(d[0]) - 1, d[1], d[2], int.Parse(d[3]) - 1, l, i);
                        instance.list.Add(sd);
                    }
                }
            }
			return instance; 
		}
	}

    public List<StageDataClass> GetGenreList(int id)
    {
        List<StageDataClass> data = new List<StageDataClass>();
        data = list.FindAll((x) => { return x.categoryID == id; });
        //だんだん大きいやつ並べるよ
        for (int i = 0; i < data.Count; i++)
        {
            for (int j = 0; j < data.Count; j++)
            {
                if (data[i].sizeID < data[j].sizeID)
                {
                    StageDataClass swp = data[i];
                    data[i] = data[j];
                    data[j] = swp;
                }
            }
        }
        return data;
    }

    public int GetGenreCount(int id)
    {
        return  list.FindAll((x) => { return x.categoryID == id; }).Count;

    }
}
