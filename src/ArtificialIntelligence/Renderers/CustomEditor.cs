/*
 * Defines a Xamarin.Forms Editor subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace artificialintelligence.Renderers
{
    public class CustomEditor : Editor
    {

    }
}
