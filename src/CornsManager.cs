using UnityEngine;

// Summary: Manage corns data.
// This script provide functions for manage corns.
// Calling LevelToProperty functions to take data changes for different levels.
public class CornsManager
{
    // Corns amount per level.
    private const int CORNS_PER_LEVEL = 10;
    
    public CornsManager()
    {
    }
    
    public static int LevelToCorns(int heroID, int level)
    {
        int corns = level * CORNS_PER_LEVEL;
        int minorns = (int)(corns * 0.8f);
        int maxcorns = (int)(corns * 1.2f);
        
        return Random.Range(minorns, maxcorns);
    }
}
