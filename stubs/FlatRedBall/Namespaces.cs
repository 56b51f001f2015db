// A plain stand-in for the FlatRedBall engine (not served by any registry): the engine's namespaces that
// RiverGame imports without using anything from them. Each holds one empty type so that it exists.
namespace FlatRedBall.AI { class Placeholder { } }
namespace FlatRedBall.AI.Pathfinding { class Placeholder { } }
namespace FlatRedBall.Audio { class Placeholder { } }
namespace FlatRedBall.Content.AnimationChain { class Placeholder { } }
namespace FlatRedBall.Content.Instructions { class Placeholder { } }
namespace FlatRedBall.Content.Math.Geometry { class Placeholder { } }
namespace FlatRedBall.Content.Polygon { class Placeholder { } }
namespace FlatRedBall.Content.Scene { class Placeholder { } }
namespace FlatRedBall.Debugging { class Placeholder { } }
namespace FlatRedBall.Graphics.Animation { class Placeholder { } }
namespace FlatRedBall.Graphics.Camera { class Placeholder { } }
namespace FlatRedBall.Graphics.Model { class Placeholder { } }
namespace FlatRedBall.Graphics.ModelAnimation { class Placeholder { } }
namespace FlatRedBall.Graphics.Particle { class Placeholder { } }
namespace FlatRedBall.Graphics.PostProcessing { class Placeholder { } }
namespace FlatRedBall.Graphics.Texture { class Placeholder { } }
namespace FlatRedBall.Instructions.Reflection { class Placeholder { } }
namespace FlatRedBall.Localization { class Placeholder { } }
namespace FlatRedBall.Math.Collision { class Placeholder { } }
namespace FlatRedBall.Math.Path { class Placeholder { } }
namespace FlatRedBall.Math.Splines { class Placeholder { } }
namespace FlatRedBall.Math.Statistics { class Placeholder { } }
namespace FlatRedBall.Performance.Measurement { class Placeholder { } }
namespace FlatRedBall.Scripting { class Placeholder { } }
namespace FlatRedBall.Screens { class Placeholder { } }
namespace FlatRedBall.Sounds { class Placeholder { } }
