// Stand-in for Unity's UI, SceneManagement and Standard Assets image effects: src/ names these
// namespaces in using lines and uses nothing from them, so they are declared here, empty, where
// the scripts compile.
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
namespace UnityStandardAssets.ImageEffects { }
