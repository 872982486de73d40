// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent (the console
// LIVE services pump). Nothing here runs in the background, so there is nothing to pump.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }
}
