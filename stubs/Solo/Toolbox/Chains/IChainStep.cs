// Stand-in for the host SDK's Solo.Toolbox.Chains: one step of a chain ordered by dependencies.
namespace Solo.Toolbox.Chains;

public interface IChainStep
{
    /// <summary>
    /// True when this step must run after <paramref name="step"/>.
    /// </summary>
    bool IsDependentOn(IChainStep step);
}
