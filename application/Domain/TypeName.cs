namespace StandardComponentEditor.Application.Domain;

/// <summary>
/// The name of a parameter's or variable's type.
/// </summary>
public record TypeName(string Value);
