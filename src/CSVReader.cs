using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Resources의 CSV를 읽어 한 줄마다 (헤더 → 값) 사전으로 돌려준다.
/// 정수는 int, 소수는 float, 빈칸은 "" 로 넣는다.
/// </summary>
public class CSVReader
{
    public static List<Dictionary<string, object>> Read(string file)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        TextAsset data = Resources.Load(file) as TextAsset;
        string[] lines = data.text.Replace("\r", "").Split('\n');
        if (lines.Length <= 1) return list;

        string[] header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Split(',');
            if (lines[i].Trim() == string.Empty) continue;

            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Length; j++)
            {
                string value = j < values.Length ? values[j].Trim() : string.Empty;
                object finalValue = value;
                int n;
                float f;
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                {
                    finalValue = n;
                }
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    finalValue = f;
                }
                entry[header[j].Trim()] = finalValue;
            }
            list.Add(entry);
        }
        return list;
    }
}
