using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in keeps one world: tests run one at a time, with their own PlayerPrefs file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	[ModuleInitializer]
	internal static void Init()
	{
		// A per-process file, deleted first, so every run starts with empty PlayerPrefs.
		string path = Path.Combine(Path.GetTempPath(), "kks-tests-" + Environment.ProcessId + ".json");
		File.Delete(path);
		Environment.SetEnvironmentVariable("PLAYERPREFS", path);
	}
}
