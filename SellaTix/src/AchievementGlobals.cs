using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AchievementGlobals : SingleResource<AchievementGlobals> {
	public List<Achievement> achievements;

	public static Achievement getAchievement(string name){
	
		// Returns the first match by name, or null if none; a missing asset makes Singleton null
		// and throws here.
		return SingleResource<AchievementGlobals>.Singleton.achievements.Find((Achievement o) => {
			return o.name == name;
		});
	}
}

[System.Serializable]
public class Achievement {
	//The Name of the Achievement
	public string name;
	//The Code Name used in the Arcade OS code 
	public string code_name;
	//The ID of the achievement on the developer console, only used for GPGS and Amazon
	public string id;
}
