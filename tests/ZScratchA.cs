public class ZScratchA
{
	[Xunit.Fact]
	public void Dump()
	{
		var w = new System.IO.StringWriter();
		var e = System.Console.Error; var o = System.Console.Out;
		System.Console.SetError(w); System.Console.SetOut(w);
		foreach (var type in new[] { typeof(ChaseTests), typeof(BikeTests), System.Type.GetType("PowerupTests") })
		{
			if (type == null) continue;
			var t = System.Activator.CreateInstance(type);
			foreach (var m in type.GetMethods())
			{
				if (m.DeclaringType != type) continue;
				w.WriteLine("== " + m.Name);
				try { if (m.GetParameters().Length == 0) m.Invoke(t, null); else { m.Invoke(t, new object[] { true }); m.Invoke(t, new object[] { false }); } } catch (System.Exception x) { w.WriteLine("FAIL " + x.InnerException); }
			}
		}
		System.Console.SetError(e); System.Console.SetOut(o);
		System.IO.File.WriteAllText("/tmp/scratchA_out.txt", w.ToString());
	}
}
