using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Scratch
{
	[Fact]
	public void Dbg()
	{
		World.Level(World.Map("LevelNumber=1", "     v        S                                  S"));
		var w = new StringWriter();
		foreach (var s in Engine.All<Spider>()) w.WriteLine($"{s.transform.position} {s.GetComponentInChildren<SpriteRenderer>().enabled} {s.gameObject.activeInHierarchy} {typeof(Enemy).GetField("SpawnState", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(s)} {Camera.main.transform.position}");
		File.WriteAllText("/tmp/dbg.txt", w.ToString() + string.Join("\n", Engine.Output));
	}
}
