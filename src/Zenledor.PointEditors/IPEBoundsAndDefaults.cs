/*
 * Declares the two setters that hand a bounds-and-defaults object to a channel editor or to a
 * parameters editor.
 */
namespace Zenledor.PointEditors
{
        public interface IPEChannelBoundsAndDefaults
        {
            void SetBD(PEChannelBoundsAndDefaultsDO BoundsAndDefaults); //<= PECBDA 
        } //IPEChannelBoundsAndDefaults

        public interface IPEParametersBoundsAndDefaults
        {
            void SetBD(PEParamBoundsAndDefaultsDO BoundsAndDefaults); //<= PEPBDA
        } //IPEParametersBoundsAndDefaults
}
