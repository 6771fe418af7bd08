/*
 * Serializable array of users, empty at creation, whose ToString prints one "[index]: name,
 * highscore" line per user.
 */
using System;

/*
 * Sammlung aller Nutzerprofile
 */
[Serializable]
public class UserList
{
    public User[] list;

    public UserList()
    {
        this.list = new User[0];
    }
    
    public override string ToString()
    {
        string output = "";
        int count = 0;
        foreach (User u in list)
        {
            output += "[" + count + "]: " + u.ToString() + "\r\n";
            count++;
        }
        return output;
    }
}
