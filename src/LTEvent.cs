/// <summary>
/// Pairs an integer event id with an arbitrary data payload, both stored as given.
/// </summary>
public class LTEvent{
	public int id;
	public object data;
	public LTEvent (int id, object data) {
		this.id = id; this.data = data;
	}
}
