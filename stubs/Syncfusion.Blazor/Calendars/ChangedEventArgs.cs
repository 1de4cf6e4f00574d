// Stand-in for ChangedEventArgs of the Syncfusion.Blazor package (not served here): only the members this app calls.
namespace Syncfusion.Blazor.Calendars;

public class ChangedEventArgs<TValue>
{
    public TValue? Value { get; set; }
}
