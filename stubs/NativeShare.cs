// Stand-in for the device's share sheet plug-in: Share prints what the sheet would be given.
public class NativeShare
{
    private string subject;
    private string title;
    private string text;

    public void SetSubject(string subject)
    {
        this.subject = subject;
    }

    public void SetTitle(string title)
    {
        this.title = title;
    }

    public void SetText(string text)
    {
        this.text = text;
    }

    public void Share()
    {
        System.Console.WriteLine("share: " + subject + " | " + title + " | " + text);
    }
}
