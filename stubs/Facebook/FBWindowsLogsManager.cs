// Stand-in for the Facebook SDK's Windows example logger: keeps each line and writes it to the log.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public class FBWindowsLogsManager : MonoBehaviour
    {
        public List<string> logs = new List<string>();
        public void AddLog(string text) { logs.Add(text); Debug.Log(text); }
    }
}
