/*
 * Site personalization: the data fields, each tied to a screen id and optionally to visitor types,
 * and the visitor types with their defaults and states to skip.
 */
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;

public class PersonalizationDto
{
    public IEnumerable<DataFieldDto> DataFields { get; set; }
    public IEnumerable<VisitorTypeDto> VisitorTypes { get; set; }
}

public class DataFieldDto
{
    public string FieldId { get; set; }
    public string ScreenId { get; set; }
    /// <summary>
    /// Text is the zero value, so a field whose data omits Type reads as Text.
    /// </summary>
    public DataFieldType Type { get; set; }
    public string LabelId { get; set; }
    public string LabelText { get; set; }
    public bool IsRequired { get; set; }
    public bool IsReadonly { get; set; }
    public string Regex { get; set; }
    /// <summary>
    /// A single value, apart from the Values dictionary of dropdown options.
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// Dropdown options.
    /// </summary>
    public Dictionary<string, string> Values { get; set; }

    /// <summary>
    /// Null or empty: every visitor type.
    /// </summary>
    public IEnumerable<string> ApplicableVisitorTypes { get; set; }
}

public enum DataFieldType
{
    Text,
    Dropdown,
    Date,
    Time,
    Email
}

public class VisitorTypeDto
{
    public string Id { get; set; }
    public string LabelId { get; set; }
    public bool IsEnabled { get; set; }

    /// <summary>
    /// ModelStates names.
    /// </summary>
    public IEnumerable<string> ScreensToSkip { get; set; }
    public string DefaultVisitorName { get; set; }
    public string DefaultCompanyName { get; set; }
    /// <summary>
    /// A nullable long, while HostDto.Id and VisitInformationDto.HostId are int, so copying a
    /// default host id across needs a conversion.
    /// </summary>
    public long? DefaultHostId { get; set; }
    public string DefaultHostFullName { get; set; }
}
