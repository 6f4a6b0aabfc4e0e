using Xunit;

/// <summary>
/// Tests that run the game share its static state (one scene per process): they run one at a time.
/// </summary>
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}
