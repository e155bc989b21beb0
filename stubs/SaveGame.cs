// Stand-in for the Save Game Free library: each value is a JSON file in the folder Saves beside the program.
using System;
using System.IO;
using Newtonsoft.Json;

namespace BayatGames.SaveGameFree;

public static class SaveGame
{
	private static string folder = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Saves")).FullName;

	public static void Save<T>(string identifier, T obj) => File.WriteAllText(Path.Combine(folder, identifier + ".json"), JsonConvert.SerializeObject(obj));

	public static T Load<T>(string identifier)
	{
		string file = Path.Combine(folder, identifier + ".json");
		return File.Exists(file) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file)) : default(T);
	}
}
