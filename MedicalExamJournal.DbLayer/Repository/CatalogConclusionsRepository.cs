using System.Collections.Generic;
using System.Linq;
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DomainLayer.Inspection;
using MedicalExamJournal.DbLayer.UnitOfWork;

namespace MedicalExamJournal.DbLayer.Repository
{
    /// <summary>
    /// БД-слой для работы с каталогом "Заключения".
    /// </summary>
    public class CatalogConclusionsRepository : RepositoryBase, ICatalogConclusionsRepository
    {
        /// <summary>
        /// Класс-конструктор.
        /// </summary>
        /// <param name="unitOfWork"> Объект транзакции. </param>
        public CatalogConclusionsRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Метод, извлекает все записи из таблицы "Справочник заключений".
        /// </summary>
        /// <returns> Все записи из таблицы "Справочник заключений". </returns>
        public List<CatalogConclusionsDTO> GetAllCatalogsConclusion()
        {
            // Only rows not soft-deleted are loaded. Deleted records stay in the table and are
            // hidden by this flag in every read below.
            var catalogConclusionsFromDb = Set<CatalogConclusions>().Where(x => x.Deleted == false).ToList();

            // Mapping happens in memory after ToList. The second Deleted check keeps no extra
            // rows, since the query already excluded them.
            var catalogConclusions =
                catalogConclusionsFromDb.Select(
                    t =>
                        new CatalogConclusionsDTO
                        {
                            Id = t.Id,
                            Description = t.Description,
                            Deleted = t.Deleted,
                            Name = t.Name,
                        }).Where(t => !t.Deleted).ToList();

            return catalogConclusions;
        }

        /// <summary>
        /// Метод, извлекает запись по идентификатору из таблицы "Справочник заключений".
        /// </summary>
        /// <param name="id"> Идентификатор записи справочника. </param>
        /// <returns> Запись по идентификатору из таблицы "Справочник заключений". </returns>
        public CatalogConclusionsDTO GetCatalogConclusionsById(long id)
        {
            // A soft-deleted conclusion is treated like a missing one, so an id of a deleted
            // record also yields null.
            var catalogConclusionsFromDb = Set<CatalogConclusions>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == id);

            // Callers get null rather than an exception when no live record has this id.
            if (catalogConclusionsFromDb == null)
            {
                return null;
            }

            // Deleted is copied through, but here it is always false because of the filter above.
            var catalogConclusions = new CatalogConclusionsDTO()
            {
                Id = catalogConclusionsFromDb.Id,
                Description = catalogConclusionsFromDb.Description,
                Name = catalogConclusionsFromDb.Name,
                Deleted = catalogConclusionsFromDb.Deleted
            };

            return catalogConclusions;
        }

        /// <summary>
        /// Метод, создаёт запись в таблице "Справочник заключений".
        /// </summary>
        /// <param name="_catalogConclusions"> Класс с необходимыми данными. </param>
        public void Create(CatalogConclusionsDTO _catalogConclusions)
        {
            // The caller's Id and Deleted values are copied as given. A DTO with Deleted set to
            // true creates a record that no read method in this class returns.
            var catalogConclusions = new CatalogConclusions()
            {
                Id = _catalogConclusions.Id,
                Description = _catalogConclusions.Description,
                Name = _catalogConclusions.Name,
                Deleted = _catalogConclusions.Deleted
            };

            _unitOfWork.RegisterNew(catalogConclusions);
            // Each call saves immediately, so a create is not batched with other pending changes
            // in the unit of work.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, обновляет запись в таблице "Справочник заключений".
        /// </summary>
        /// <param name="_catalogConclusions"> Класс с необходимыми данными. </param>
        public void Update(CatalogConclusionsDTO _catalogConclusions)
        {
            // The lookup only matches live records, so an already soft-deleted or unknown
            // conclusion is left as it is.
            var catalogConclusions = Set<CatalogConclusions>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == _catalogConclusions.Id);
            if (catalogConclusions == null)
            {
                return;
            }

            catalogConclusions.Id = _catalogConclusions.Id;
            catalogConclusions.Description = _catalogConclusions.Description;
            catalogConclusions.Name = _catalogConclusions.Name;
            // Setting Deleted to true here hides the record but, unlike Delete, leaves the linked
            // examinations untouched.
            catalogConclusions.Deleted = _catalogConclusions.Deleted;

            _unitOfWork.RegisterChanged(catalogConclusions);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, удаляет запись по идентификатору из таблицы "Справочник заключений".
        /// </summary>
        /// <param name="id"> Идентификатор записи справочника. </param>
        public void Delete(long id)
        {
            // Only a live conclusion is looked up, so deleting the same id twice does nothing the
            // second time.
            var catalogConclusions = Set<CatalogConclusions>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (catalogConclusions == null)
            {
                return;
            }
            catalogConclusions.Deleted = true;

            // All examinations that reference this conclusion are marked deleted, including ones
            // that already were. This keeps them out of reads that filter on Deleted.
            var inspections = Set<Inspection>().Where(x => x.IdCatalogConclusions == catalogConclusions.Id).ToList();

            foreach (var item in inspections)
            {
                item.Deleted = true;
                _unitOfWork.RegisterChanged(item);
            }

            // The conclusion and its examinations are written in one SaveChanges call, so they are
            // persisted together.
            _unitOfWork.RegisterChanged(catalogConclusions);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, возвращает количество записей в таблице "Справочник заключений", отфильтрованных по заданному фильтру.
        /// </summary>
        /// <param name="catalogConclusions"> Фильтр, по которому необходимо определить записи. </param>
        /// <returns> Количество записей. </returns>
        public int GetCountFiltered(CatalogConclusionsDTO catalogConclusions)
        {
            var count = 0;
            // Typing the query as IEnumerable makes the following filters and Count run in memory
            // over every live row, not in SQL.
            IEnumerable<CatalogConclusions> query = Set<CatalogConclusions>().Where(x => x.Deleted == false);

            // Matching is a case-insensitive substring test on both Description and Name, after
            // trimming the filter. An empty filter field therefore matches every row. Both filter
            // fields must be non-null.
            var matches = query.Where(x => x.Description.ToUpper().Contains(catalogConclusions.Description.Trim().ToUpper())).Where(x => x.Name.ToUpper().Contains(catalogConclusions.Name.Trim().ToUpper()));
            // This count uses the same filters as GetPartOfDataFiltered, so it gives the total for
            // paging through those results.
            count = matches.Count();

            return count;
        }

        /// <summary>
        /// Метод, возвращает часть записей из таблицы "Справочник заключений", отфильтрованных по заданному фильтру.
        /// </summary>
        /// <returns> Список записей. </returns>
        public List<CatalogConclusionsDTO> GetPartOfDataFiltered(int skip, int limit, CatalogConclusionsDTO catalogConclusions)
        {
            // Ordering by Id before Skip/Take keeps pages stable between calls. For example, skip
            // 20 and limit 10 returns the 21st to 30th matching rows by Id.
            IEnumerable<CatalogConclusions> items = Set<CatalogConclusions>().OrderBy(c => c.Id);
            var partOfItems = items.Where(x => x.Deleted == false)
                .Where(x => x.Description.ToUpper().Contains(catalogConclusions.Description.Trim().ToUpper()))
                .Where(x => x.Name.ToUpper().Contains(catalogConclusions.Name.Trim().ToUpper())).Skip(skip).Take(limit);

            // The page DTOs leave Deleted at its default. Every returned row is live anyway.
            var page = partOfItems.Select(x => new CatalogConclusionsDTO { Id = x.Id, Description = x.Description, Name = x.Name }).ToList();

            return page;
        }
    }
}
