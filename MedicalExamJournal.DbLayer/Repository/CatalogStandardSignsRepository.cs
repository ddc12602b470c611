using System.Collections.Generic;
using System.Linq;
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DomainLayer.Inspection;
using MedicalExamJournal.DbLayer.UnitOfWork;

namespace MedicalExamJournal.DbLayer.Repository
{
    /// <summary>
    /// БД-слой для работы с каталогом "Признаки по журналу".
    /// </summary>
    public class CatalogStandardSignsRepository : RepositoryBase, ICatalogStandardSignsRepository
    {
        /// <summary>
        /// Класс-конструктор.
        /// </summary>
        /// <param name="unitOfWork"> Объект транзакции. </param>
        public CatalogStandardSignsRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Метод, создаёт запись в таблице "Справочник признаков по журналу".
        /// </summary>
        /// <param name="_catalogStandardSigns"> Класс с необходимыми данными. </param>
        public void Create(CatalogStandardSignsDTO _catalogStandardSigns)
        {
            // Id and Deleted are copied from the caller as given. A sign created with Deleted set
            // to true is never returned by the filtered or by-id reads.
            var catalogStandardSigns = new CatalogStandardSigns()
            {
                Id = _catalogStandardSigns.Id,
                Description = _catalogStandardSigns.Description,
                Deleted = _catalogStandardSigns.Deleted
            };

            _unitOfWork.RegisterNew(catalogStandardSigns);
            // The new record is saved at once, in its own SaveChanges call.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, обновляет запись в таблице "Справочник признаков по журналу".
        /// </summary>
        /// <param name="_catalogStandardSigns"> Класс с необходимыми данными. </param>
        public void Update(CatalogStandardSignsDTO _catalogStandardSigns)
        {
            // Only live signs match, so a soft-deleted or unknown sign is left as it is.
            var catalogStandardSigns = Set<CatalogStandardSigns>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == _catalogStandardSigns.Id);
            if (catalogStandardSigns == null)
            {
                return;
            }

            catalogStandardSigns.Id = _catalogStandardSigns.Id;
            catalogStandardSigns.Description = _catalogStandardSigns.Description;
            // Setting Deleted to true through Update hides the sign but does not mark the linked
            // examinations, which Delete does.
            catalogStandardSigns.Deleted = _catalogStandardSigns.Deleted;

            _unitOfWork.RegisterChanged(catalogStandardSigns);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, удаляет запись по идентификатору из таблицы "Справочник признаков по журналу".
        /// </summary>
        /// <param name="id"> Идентификатор записи справочника. </param>
        public void Delete(long id)
        {
            // Only a live sign is looked up, so a second delete of the same id finds nothing and
            // does nothing.
            var catalogStandardSigns = Set<CatalogStandardSigns>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (catalogStandardSigns == null)
            {
                return;
            }

            catalogStandardSigns.Deleted = true;

            // Every examination that references this sign is marked deleted, including ones that
            // already were.
            var inspections = Set<Inspection>().Where(x => x.IdCatalogStandardSigns == catalogStandardSigns.Id).ToList();

            foreach (var item in inspections)
            {
                item.Deleted = true;
                _unitOfWork.RegisterChanged(item);
            }

            // The sign and its examinations are persisted by a single SaveChanges call.
            _unitOfWork.RegisterChanged(catalogStandardSigns);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, возвращает количество записей в таблице "Справочник признаков по журналу", отфильтрованных по заданному фильтру.
        /// </summary>
        /// <param name="filter"> Фильтр, по которому необходимо определить записи. </param>
        /// <returns> Количество записей. </returns>
        public int GetCountFiltered(string filter)
        {
            // The filter is trimmed and upper-cased once for a case-insensitive substring match.
            // An empty filter matches every live sign. The filter must not be null.
            var filterUpper = filter.Trim().ToUpper();

            // Typing the query as IEnumerable makes filtering and counting run in memory over all
            // live rows.
            IEnumerable<CatalogStandardSigns> query = Set<CatalogStandardSigns>().Where(x => x.Deleted == false);

            var matches = query.Where(x => x.Description.ToUpper().Contains(filterUpper));

            // This count uses the same filter as GetPartOfDataFiltered, so it is the total for
            // that paging.
            var count = matches.Count();

            return count;
        }

        /// <summary>
        /// Метод, возвращает часть записей из таблицы "Справочник признаков по журналу", отфильтрованных по заданному фильтру.
        /// </summary>
        /// <returns> Список записей. </returns>
        public List<CatalogStandardSignsDTO> GetPartOfDataFiltered(int skip, int limit, string filter)
        {
            var filterUpper = filter.Trim().ToUpper();

            // Ordering by Id keeps Skip/Take pages stable. For example, skip 0 and limit 10
            // returns the ten live matches with the lowest ids.
            IEnumerable<CatalogStandardSigns> items = Set<CatalogStandardSigns>().OrderBy(c => c.Id);

            var partOfItems = items.Where(x => x.Deleted == false)
                .Where(x => x.Description.ToUpper().Contains(filterUpper)).Skip(skip).Take(limit);

            // Deleted is left at its default in the page DTOs. Only live rows reach this point.
            var page = partOfItems.Select(x => new CatalogStandardSignsDTO() { Id = x.Id, Description = x.Description }).ToList();

            return page;
        }

        /// <summary>
        /// Метод, извлекает все записи из таблицы "Справочник признаков по журналу".
        /// </summary>
        /// <returns> Все записи из таблицы "Справочник признаков по журналу". </returns>
        public IEnumerable<CatalogStandardSignsDTO> GetAll()
        {
            // Unlike the other reads in this class, this one has no Deleted filter, so
            // soft-deleted signs are included with Deleted set to true.
            var catalogStandardSigns = Set<CatalogStandardSigns>().Select(t => new CatalogStandardSignsDTO
            {
                Id = t.Id,
                Deleted = t.Deleted,
                Description = t.Description
            }).ToList();

            return catalogStandardSigns;
        }

        /// <summary>
        /// Метод, извлекает запись по идентификатору из таблицы "Справочник признаков по журналу".
        /// </summary>
        /// <param name="id"> Идентификатор признака из справочника по журналу. </param>
        /// <returns> Запись по идентификатору из таблицы "Справочник признаков по журналу". </returns>
        public CatalogStandardSignsDTO GetById(long id)
        {
            // A soft-deleted sign is treated as missing and yields null, even though GetAll still
            // lists it.
            var catalogStandardSignsFromDb = Set<CatalogStandardSigns>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == id);

            if (catalogStandardSignsFromDb == null)
            {
                return null;
            }

            var catalogStandardSigns = new CatalogStandardSignsDTO()
            {
                Id = catalogStandardSignsFromDb.Id,
                Description = catalogStandardSignsFromDb.Description,
                Deleted = catalogStandardSignsFromDb.Deleted
            };

            return catalogStandardSigns;
        }
    }
}
