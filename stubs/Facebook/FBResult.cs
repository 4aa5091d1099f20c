// Stands in for the Facebook Unity SDK's FBResult: the answer handed to a FacebookDelegate callback.
// Text holds the JSON text of the answer; Error is null on success.
public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}
