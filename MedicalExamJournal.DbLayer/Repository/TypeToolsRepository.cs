/*
 * Reads and writes measuring-instrument type records, mapping them to DTOs. Most reads also build
 * nested lists of a type's test PAV and tool records, leaving out rows flagged Deleted at both
 * levels. Nothing is removed physically: Delete sets the Deleted flag and, for PAV types, also
 * flags the linked inspections. Each write registers its entities with the unit of work and then
 * calls SaveChanges once. GetCountFiltered and GetPartOfDataFiltered apply the same trimmed,
 * case-insensitive name match, so the count agrees with the pages.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.Tools;
using System.Collections.Generic;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    /// <summary>
    /// Репозиторий типов средств измерений
    /// </summary>
    /// <inheritdoc cref="RepositoryBase"/>
    /// <inheritdoc cref="ITypeToolsRepository"/>
    public class TypeToolsRepository : RepositoryBase, ITypeToolsRepository
    {
        /// <summary>
        /// Set&lt;T&gt;() and _unitOfWork, used by every method below, are inherited from
        /// RepositoryBase and rest on the unit of work passed here.
        /// </summary>
        public TypeToolsRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// Метод для получения типов средств измерений.
        /// </summary>
        /// <returns></returns>
        public List<TypeToolsDTO> GetAllTypeTools()
        {
            // Deleted types are dropped here, before mapping. The DTO built below never gets its
            // Deleted assigned.
            var entities = Set<TypeTools>().Where(x => x.Deleted == false).ToList();
            // Child lists are projected first and then filtered on the copied Deleted flag. A type
            // whose test PAVs are all flagged still appears, with an empty TestPavs list.
            return entities
                .Select(t => new TypeToolsDTO
                {
                    Id = t.Id,
                    Name = t.Name,
                    Default = t.Default,
                    IsTestPav = t.IsTestPav,
                    TestPavs = t.TestPav
                    .Select(c => new TestPAVDTO
                    {
                        Id = c.Id,
                        Brand = c.Brand,
                        ConcetrationActive = c.ConcetrationActive,
                        ExpirationDate = c.ExpirationDate,
                        Deleted = c.Deleted,
                        IdTypeTool = c.IdTypeTools
                    }).Where(c => c.Deleted == false).ToList(),
                    Tools = t.Tools
                    .Select(q => new ToolsDTO
                    {
                        Id = q.Id,
                        Brand = q.Brand,
                        Model = q.Model,
                        SerialNumber = q.SerialNumber,
                        TermTest = q.TermTest,
                        Deleted = q.Deleted,
                        IdTypeTools = q.IdTypeTools
                    }).Where(q => q.Deleted == false).ToList()
                })
                .Where(t => t.Deleted == false).ToList();
        }

        /// <summary>
        /// Метод для получения типа средств измерений по ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TypeToolsDTO GetTypeToolById(long id)
        {
            var typeTool = Set<TypeTools>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            // A missing id and a deleted type both give null, so callers cannot tell the two
            // apart.
            if (typeTool == null) return null;

            return new TypeToolsDTO
            {
                Id = typeTool.Id,
                Name = typeTool.Name,
                Default = typeTool.Default,
                IsTestPav = typeTool.IsTestPav,
                Deleted = typeTool.Deleted,
                TestPavs = typeTool.TestPav
                .Select(c => new TestPAVDTO
                {
                    Id = c.Id,
                    Brand = c.Brand,
                    ConcetrationActive = c.ConcetrationActive,
                    ExpirationDate = c.ExpirationDate,
                    Deleted = c.Deleted,
                    IdTypeTool = c.IdTypeTools
                }).Where(c => c.Deleted == false).ToList(),
                Tools = typeTool.Tools
                .Select(q => new ToolsDTO
                {
                    Id = q.Id,
                    Brand = q.Brand,
                    Model = q.Model,
                    SerialNumber = q.SerialNumber,
                    TermTest = q.TermTest,
                    Deleted = q.Deleted,
                    IdTypeTools = q.IdTypeTools
                }).Where(q => q.Deleted == false).ToList()
            };
        }

        public TypeToolsDTO GetByTestPavID(long testPAVId)
        {
            // The test PAV is looked up without checking its Deleted flag, so a flagged test still
            // resolves to its type.
            var testPAV = Set<TestPav>().Where(t => t.Id == testPAVId).FirstOrDefault();
            if (testPAV == null) return null;

            // The owning type is not filtered on Deleted either. The DTO copies Deleted so the
            // caller can see it.
            var typeTool = Set<TypeTools>().Where(t => t.Id == testPAV.IdTypeTools).FirstOrDefault();

            return new TypeToolsDTO
            {
                Id = typeTool.Id,
                Name = typeTool.Name,
                Default = typeTool.Default,
                IsTestPav = typeTool.IsTestPav,
                Deleted = typeTool.Deleted,
                TestPavs = typeTool.TestPav
                .Select(c => new TestPAVDTO
                {
                    Id = c.Id,
                    Brand = c.Brand,
                    ConcetrationActive = c.ConcetrationActive,
                    ExpirationDate = c.ExpirationDate,
                    Deleted = c.Deleted,
                    IdTypeTool = c.IdTypeTools
                }).Where(c => c.Deleted == false).ToList(),
                Tools = typeTool.Tools
                .Select(q => new ToolsDTO
                {
                    Id = q.Id,
                    Brand = q.Brand,
                    Model = q.Model,
                    SerialNumber = q.SerialNumber,
                    TermTest = q.TermTest,
                    Deleted = q.Deleted,
                    IdTypeTools = q.IdTypeTools
                }).Where(q => q.Deleted == false).ToList()
            };
        }

        /// <summary>
        /// Метод для установки типа измерем.средств
        /// </summary>
        /// <param name="typeToolsDTO"></param>
        /// <returns></returns>
        public long Create(TypeToolsDTO typeToolsDTO)
        {
            // Only Id, Name and IsTestPav are copied. Default and any child lists in the DTO are
            // ignored.
            var createdTypeTool = new TypeTools
            {
                Id = typeToolsDTO.Id,
                Name = typeToolsDTO.Name,
                IsTestPav = typeToolsDTO.IsTestPav
            };
            _unitOfWork.RegisterNew(createdTypeTool);
            _unitOfWork.SaveChanges();

            // The Id is read back from the entity after SaveChanges rather than from the DTO.
            return createdTypeTool.Id;
        }

        /// <summary>
        /// Метод для редактирования типа измерем.средст
        /// </summary>
        /// <param name="editedTypeToolsDTO"></param>
        /// <param name="id"></param>
        public void Update(TypeToolsDTO editedTypeToolsDTO, long id)
        {
            // An id that names no undeleted type does nothing.
            var editedTypeTool = Set<TypeTools>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (editedTypeTool == null)
            {
                return;
            }
            // Only Name and IsTestPav change. Default, Deleted and the child collections are left
            // as they were.
            editedTypeTool.Name = editedTypeToolsDTO.Name;
            editedTypeTool.IsTestPav = editedTypeToolsDTO.IsTestPav;
            _unitOfWork.RegisterChanged(editedTypeTool);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод для удаления типа измерем.средст
        /// </summary>
        /// <param name="id"></param>
        public void Delete(long id)
        {
            // As in Update, an id that names no undeleted type, such as one deleted before, does
            // nothing.
            var typeToolToDelete = Set<TypeTools>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (typeToolToDelete == null)
            {
                return;
            }
            // Soft delete: the row stays and only its flag changes, so the type drops out of every
            // Deleted-filtered query.
            typeToolToDelete.Deleted = true;

            if (typeToolToDelete.IsTestPav)
            {
                // Takes the ids of all test PAVs under this type, flagged or not, as a local list.
                // The test PAV and tool rows themselves are not flagged.
                var tests = Set<TestPav>().Where(x => x.IdTypeTools == typeToolToDelete.Id).Select(x => x.Id).ToList();
                // The null check comes before the cast. For example, with test ids 10 and 11,
                // inspections with IdTestPav 10 or 11 are flagged, and those with a null IdTestPav
                // are skipped.
                var inspections = Set<Inspection>().Where(x => x.IdTestPav != null && tests.Contains((long)x.IdTestPav)).ToList();
                foreach (var inspection in inspections)
                {
                    inspection.Deleted = true;
                    _unitOfWork.RegisterChanged(inspection);
                }
            }
            // The type and its flagged inspections are registered first and then saved by the
            // single SaveChanges below.
            _unitOfWork.RegisterChanged(typeToolToDelete);

            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод для получения кол-во всех типов средств измерений
        /// </summary>
        public int GetCount()
        {
            // Counts the undeleted rows, as the paged and filtered queries see them.
            return Set<TypeTools>().Count(x => x.Deleted == false);
        }

        /// <summary>
        /// Метод для получения типов средств измерений с сервера по частям
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public IEnumerable<TypeToolsDTO> GetPartOfData(int skip, int limit)
        {
            // Ordering by Id before Skip and Take keeps pages stable. With skip 20 and limit 10,
            // this returns the 21st to 30th undeleted types. Only Id, Name and IsTestPav are
            // filled.
            var result = Set<TypeTools>().Where(x => x.Deleted == false)
                .OrderBy(c => c.Id)
                .Where(x => x.Deleted == false)
                .Skip(skip)
                .Take(limit)
                .Select(x => new TypeToolsDTO
                {
                    Id = x.Id,
                    Name = x.Name,
                    IsTestPav = x.IsTestPav
                })
                .ToList();
            return result;
        }

        /// <summary>
        /// метод для получения кол-ва типов СИ, отобранных по фильтру
        /// </summary>
        /// <returns></returns>
        public int GetCountFiltered(string filter)
        {
            // A null filter throws at Trim. An empty or blank filter becomes "", which every name
            // contains, so the count then equals GetCount. For example, "  gauge " becomes "GAUGE"
            // and matches "Pressure Gauge".
            var filterUpper = filter.Trim().ToUpper();
            // AsEnumerable moves the upper-cased name match into memory. Undeleted rows are loaded
            // and then tested one by one.
            var result = Set<TypeTools>()
                .Where(x => x.Deleted == false)
                .AsEnumerable()
                .Where(x => x.Name.ToUpper().Contains(filterUpper))
                .Count();
            return result;
        }

        /// <summary>
        /// метод для получения типов СИ, отобранных по фильтру, по частям
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public List<TypeToolsDTO> GetPartOfDataFiltered(int skip, int limit, string filter)
        {
            var filterUpper = filter.Trim().ToUpper();
            // Only the Id ordering runs before AsEnumerable. Every row, deleted ones included, is
            // loaded, and then filtered, paged and projected in memory with the same match as
            // GetCountFiltered.
            var result = Set<TypeTools>()
                .OrderBy(c => c.Id)
                .AsEnumerable()
                .Where(x => x.Deleted == false)
                .Where(x => x.Name.ToUpper().Contains(filterUpper))
                .Skip(skip)
                .Take(limit)
                .Select(x => new TypeToolsDTO
                {
                    Id = x.Id,
                    Name = x.Name,
                    IsTestPav = x.IsTestPav
                })
                .ToList();
            return result;
        }

        /// <summary>
        /// метод для получения типов СИ пригодных для ПАВ
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TypeToolsDTO> GetPavTypeTools()
        {
            // Deleted is copied into the DTO, so the Where after the projection drops flagged
            // types. Child lists are filtered the same way as in GetAllTypeTools.
            return Set<TypeTools>().Where(z => z.IsTestPav == true)
                .Select(x => new TypeToolsDTO
                {
                    Id = x.Id,
                    Default = x.Default,
                    IsTestPav = x.IsTestPav,
                    Name = x.Name,
                    Deleted = x.Deleted,
                    TestPavs = x.TestPav
                    .Select(c => new TestPAVDTO
                    {
                        Id = c.Id,
                        Brand = c.Brand,
                        ConcetrationActive = c.ConcetrationActive,
                        ExpirationDate = c.ExpirationDate,
                        Deleted = c.Deleted,
                        IdTypeTool = c.IdTypeTools
                    }).Where(c => !c.Deleted).ToList(),
                    Tools = x.Tools
                    .Select(q => new ToolsDTO
                    {
                        Id = q.Id,
                        Brand = q.Brand,
                        Model = q.Model,
                        SerialNumber = q.SerialNumber,
                        TermTest = q.TermTest,
                        Deleted = q.Deleted,
                        IdTypeTools = q.IdTypeTools
                    }).Where(q => q.Deleted == false).ToList()
                })
                .Where(a => a.Deleted == false)
                .ToList();
        }
    }
}
