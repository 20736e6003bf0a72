/*
 * Carries the identifier of the component whose parameters should be loaded.
 */
namespace StandardComponentEditor.DAL.Messages;

internal class LoadParametersByComponentId
{
    public LoadParametersByComponentId(Guid componentId)
    {
        ComponentId = componentId;
    }

    public Guid ComponentId { get; }
}
