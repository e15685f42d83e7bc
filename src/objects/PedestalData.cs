// PedestalData: the saved state of a pedestal: whether its object was taken.
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class PedestalData : PersistentData
    {
        public bool Obtained;
    }
}
