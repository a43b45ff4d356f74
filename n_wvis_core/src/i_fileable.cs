/*
 * Contract for types that read and write themselves through binary streams.
 */
namespace n_wvis_core {
    public interface i_fileable {
        void load( System.IO.BinaryReader cReader );
        void save( System.IO.BinaryWriter cWriter );
    }

}
