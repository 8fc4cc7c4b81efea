/*
 * Contract for a controller that owns the database context and entity service, reports unsaved
 * changes, and handles setup, querying, password setting, saving and shutdown.
 */
namespace SoltaRia.GooPatient.Controllers
{
    using Applications.Services;
    using Domain;

    public interface IEntityController
    {
        GooPatientContext GooPatientContext { get; set; }

        IEntityService EntityService { get; set; }

        bool HasChanges { get; }

        void Initialize();

        void Query();

        bool SetPassword(string password, string email);

        void Shutdown();

        bool Save();
    }
}
