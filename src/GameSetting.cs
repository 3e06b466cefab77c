/*
 * Player settings, where music and sound default to 0.5 unless the JSON gives other values.
 */
using LitJson;

public class GameSetting : DataModel<GameSetting> {
	public bool nightModel;
	public bool hightPerfor;
	public double musicEffect = 0.5;
	public double soundEffect = 0.5;
}
