namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Asks for the bare names of a program's variables.
/// </summary>
public record LoadVariableNamesByProgramName(string ProgramName);
