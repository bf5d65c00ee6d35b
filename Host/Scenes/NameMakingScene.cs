// The "NameMaking" scene: NameMakingManager on the Canvas (NameWindowManager looks it up there), the
// input field "nameInputField", the Next button, the fade filter and the name error window.
using UnityEngine;
using UnityEngine.UI;

public static class NameMakingScene
{
	public static NameMakingManager Build()
	{
		NameMakingManager naming = null;
		EngineHost.Build(() => {
			GameObject canvas = Ui.Node("Canvas", (Transform)null);
			naming = canvas.AddComponent<NameMakingManager>();
			Ui.Image("bg", canvas);
			Ui.Text("title", canvas, "娘の名前を決めてください（2～10文字）");
			naming.nameIf = Ui.Input("nameInputField", canvas);
			Ui.Button("NextButton", canvas, naming.PushNext, "決定");
			naming.filter = Ui.Image("filter", canvas);

			naming.nameErrorWindowPref = Ui.Prefab("NameErrorWindow", w => {
				NameErrorWindow win = w.AddComponent<NameErrorWindow>();
				Ui.Text("Text", w, "名前は2文字以上10文字以内で入力してください。");
				Ui.Button("OKButton", w, win.SelectYes, "OK");
			});
		});
		return naming;
	}
}
