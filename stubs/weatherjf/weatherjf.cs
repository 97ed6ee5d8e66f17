// Stand-in for the weather generator (weatherjf.exe), an outside program: it reads weatherjf.cfg
// and waypoints.txt from its folder and writes weatherjf.wx for that route. It knows no weather
// stations, so it writes no station reports (wetterbe.ric).
using System;
using System.Collections.Generic;
using System.IO;

class WeatherJf
{
    static void Main()
    {
        List<string> wx = new List<string>();
        wx.Add("[Weather]");
        string[] cfg = File.ReadAllLines("weatherjf.cfg");
        for (int i = 0; i + 1 < cfg.Length; i++)
            if (cfg[i].StartsWith("[") && cfg[i] != "[Main FS Directory]" && cfg[i] != "[Weather Module Directory]")
                wx.Add(cfg[i].Trim('[', ']') + "=" + cfg[i + 1].Trim());
        wx.Add("[Route]");
        foreach (string line in File.ReadAllLines("waypoints.txt"))
            if (line.StartsWith("lat") || line.StartsWith("lon"))
                wx.Add(line);
        File.WriteAllLines("weatherjf.wx", wx.ToArray());
    }
}
