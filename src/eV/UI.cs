// The namespace eV.UI, which HudCompass names in a using directive; none of the game's types
// that exist today belong to it.
namespace eV.UI
{
}
