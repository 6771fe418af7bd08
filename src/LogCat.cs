/*
 * Rewrites a log file with its old text plus the current user's name and one line per result row;
 * the path reaches the static writer only after Start copies it.
 */
using UnityEngine;

public class LogCat : MonoBehaviour
{
    public string path;
    private static string m_path;
    void Start()
    {
        m_path = path;
    }

    public static void appendToLogFile(string[,] s)
    {
      string fileCont = "";
      // Append new lines
      if (System.IO.File.Exists(m_path)) {
        // Read in the whole file and store it as a local variable.
        fileCont = System.IO.File.ReadAllText(m_path, System.Text.Encoding.UTF8);
        fileCont += "\n";
      }
      fileCont += GameManager.currentUser.name;
      // Row count is Length/3, assuming three columns: a 4x3 array has Length 12, giving 4 rows.
      for (int i=0; i< s.Length/3; i++)
      {
        Debug.Log("Printing line: " + i + " of: " + s.Length);
        fileCont+="\n" + " Fragenummer: " + s[i,1] + ", Anzahl falsch: " +s[i,2] +", Titel: "+s[i,0];
      }
      fileCont+= "\n";


      System.IO.File.WriteAllText(m_path, fileCont);
    }

    public static void Pet()
    {
      Debug.Log("Meow");
    }
}
