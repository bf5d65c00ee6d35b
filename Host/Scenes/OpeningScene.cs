// The "Opening" scene: OpeningManager on the Canvas with the picture field, the scrolling text, the
// filters, the skip button, and the backgrounds and props it instantiates.
using UnityEngine;

public static class OpeningScene
{
	public static OpeningManager Build()
	{
		OpeningManager opening = null;
		EngineHost.Build(() => {
			GameObject canvas = Ui.Node("Canvas", (Transform)null);
			opening = canvas.AddComponent<OpeningManager>();
			opening.imgField = Ui.Node("imgField", canvas);
			opening.openingString = Ui.Text("openingString", canvas, "遠い昔、錬金術師の住む町で…");
			opening.stringFilter = Ui.Image("stringFilter", canvas).gameObject;
			opening.frontFilter = Ui.Image("frontFilter", canvas);
			Ui.Button("SkipButton", canvas, opening.SkipOpening, "SKIP");

			opening.imgOpeningBg = Pictures("opening_bg1", "opening_bg2", "opening_bg3", "opening_bg4");
			opening.imgOpeningScn3Objs = Pictures("wood1", "wood2", "wood3");
			opening.imgOpeningScn4Objs = Pictures("desk", "book", "dark");
		});
		return opening;
	}

	// One Image prefab a name (the art is blank).
	static GameObject[] Pictures(params string[] names)
	{
		GameObject[] list = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			string n = names[i];
			list[i] = Ui.Prefab(n, p => p.AddComponent<UnityEngine.UI.Image>().sprite = Ui.Sprite("Opening/" + n));
		}
		return list;
	}
}
