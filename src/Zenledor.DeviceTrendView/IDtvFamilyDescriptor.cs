/*
 * COM-visible contract for a family descriptor: six read-write name/id pairs covering the family
 * itself and its organization, plant, shop, model and machine. DtvFamilyDescriptorImpl stores each
 * name and id separately, so nothing keeps a pair consistent.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("6737FF51-1C2B-4911-BE72-8134EEE3BB63")]
    public interface IDtvFamilyDescriptor
    {
        string FamilyName
        {
            get;
            set;
        }


        uint FamilyId
        {
            get;
            set;
        }


        string OrganizationName
        {
            get;
            set;
        }


        uint OrganizationId
        {
            get;
            set;
        }


        string PlantName
        {
            get;
            set;
        }


        uint PlantId
        {
            get;
            set;
        }


        string ShopName
        {
            get;
            set;
        }


        uint ShopId
        {
            get;
            set;
        }


        string ModelName
        {
            get;
            set;
        }


        uint ModelId
        {
            get;
            set;
        }


        string MachineName
        {
            get;
            set;
        }


        uint MachineId
        {
            get;
            set;
        }
    }
}
