// Stand-in for the Facebook SDK's FBResult: the answer of a call, its JSON Text and an Error (null on success).
namespace Facebook
{
    public class FBResult
    {
        public FBResult(string text, string error = null)
        {
            Text = text;
            Error = error;
        }

        public string Text { get; private set; }
        public string Error { get; private set; }
    }
}
