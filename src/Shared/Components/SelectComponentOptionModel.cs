namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    /// <summary>
    /// One option of SelectComponent: Key is what OnChange reports, Value what the list shows.
    /// </summary>
    public class SelectComponentOptionModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsSelected { get; set; }
    }
}
