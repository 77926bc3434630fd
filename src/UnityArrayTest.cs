/*
 * Runs in the editor too. Each Update drops entries whose Delete box is ticked and renumbers Index
 * to match array positions; three entries with the middle one deleted become two, indexed 0 and 1.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class UnityArrayTest : MonoBehaviour {
   [System.Serializable()]
    public class ArrayClass
    {
        internal int Index;
        public string Text;
        public bool Delete = false;
    }
    public ArrayClass[] Array;

    void Update()
    {
        List<ArrayClass> newList = new List<ArrayClass>();
        foreach (ArrayClass curClass in Array)
        {
            if (!curClass.Delete)
                newList.Add(curClass);
        }
        Array = newList.ToArray();

        for (int i = 0; i < Array.Length; i++)
            Array[i].Index = i;
    }
}
