using System.IO;
using System.Reflection;
using Firebase.Database;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts in an empty world with its own save folder and database file, online.</summary>
public abstract class World
{
    protected readonly string Dir = Directory.CreateTempSubdirectory().FullName;

    protected World()
    {
        Application.persistentDataPath = Dir;
        FirebaseDatabase.DatabaseFile = Path.Combine(Dir, "database.json");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Reset();
        // Statics that Unity resets between plays.
        foreach (var type in new[] { typeof(AdManager), typeof(TmpData) })
        {
            type.GetField("_created", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }
    }
}
