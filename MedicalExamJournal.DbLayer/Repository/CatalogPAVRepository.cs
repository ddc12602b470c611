using System.Collections.Generic;
using System.Linq;
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DomainLayer.Inspection;
using MedicalExamJournal.DbLayer.UnitOfWork;

namespace MedicalExamJournal.DbLayer.Repository
{
    /// <summary>
    /// БД-слой для работы с каталогом "ПАВ".
    /// </summary>
    public class CatalogPAVRepository : RepositoryBase, ICatalogPAVRepository
    {
        /// <summary>
        /// Класс-конструктор.
        /// </summary>
        /// <param name="unitOfWork"> Объект транзакции. </param>
        public CatalogPAVRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Метод, извлекает все записи из таблицы "Справочник ПАВ".
        /// </summary>
        /// <returns> Все записи из таблицы "Справочник ПАВ". </returns>
        public IEnumerable<CatalogPAVDTO> GetCatalog()
        {
            // The projection runs before the Deleted filter, but the result is the same: only live
            // substances are returned.
            var catalogPAV = Set<CatalogPAV>().Select(t => new CatalogPAVDTO
            {
                Id = t.Id,
                Deleted = t.Deleted,
                Description = t.Description
            }).Where(x => x.Deleted == false).ToList();

            return catalogPAV;
        }

        /// <summary>
        /// Метод, извлекает запись по идентификатору из таблицы "Справочник ПАВ".
        /// </summary>
        /// <param name="id"> Идентификатор записи справочника ПАВ. </param>
        /// <returns> Запись по идентификатору из таблицы "Справочник ПАВ". </returns>
        public CatalogPAVDTO GetCatalogPAVById(long id)
        {
            // A soft-deleted substance is treated as missing and yields null.
            var catalogPAVFromDb = Set<CatalogPAV>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == id);

            if (catalogPAVFromDb == null)
            {
                return null;
            }

            var catalogPAV = new CatalogPAVDTO
            {
                Id = catalogPAVFromDb.Id,
                Description = catalogPAVFromDb.Description,
                Deleted = catalogPAVFromDb.Deleted
            };

            return catalogPAV;
        }

        /// <summary>
        /// Метод, создаёт запись в таблице "Справочник ПАВ".
        /// </summary>
        /// <param name="_catalogPAV"> Класс с необходимыми данными. </param>
        public void Create(CatalogPAVDTO _catalogPAV)
        {
            // Id and Deleted are taken from the caller unchanged, so a DTO marked deleted creates
            // a hidden record.
            var catalogPAV = new CatalogPAV
            {
                Id = _catalogPAV.Id,
                Description = _catalogPAV.Description,
                Deleted = _catalogPAV.Deleted
            };

            _unitOfWork.RegisterNew(catalogPAV);
            // The record is saved immediately, in its own SaveChanges call.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, обновляет запись в таблице "Справочник ПАВ".
        /// </summary>
        /// <param name="_catalogPAV"> Класс с необходимыми данными. </param>
        public void Update(CatalogPAVDTO _catalogPAV)
        {
            // Only live substances can be found here, so a soft-deleted or unknown one is left as
            // it is.
            var catalogPAV = Set<CatalogPAV>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == _catalogPAV.Id);
            if (catalogPAV == null)
            {
                return;
            }

            catalogPAV.Id = _catalogPAV.Id;
            catalogPAV.Description = _catalogPAV.Description;
            // Passing Deleted as true soft-deletes the substance the same way Delete does, because
            // Delete cascades to nothing either.
            catalogPAV.Deleted = _catalogPAV.Deleted;

            _unitOfWork.RegisterChanged(catalogPAV);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, удаляет запись по идентификатору из таблицы "Справочник ПАВ".
        /// </summary>
        /// <param name="id"> Идентификатор записи справочника ПАВ. </param>
        public void Delete(long id)
        {
            // The soft delete touches only the substance itself. No examinations are marked
            // deleted, unlike conclusions and standard signs. A missing or deleted id does
            // nothing.
            var catalogPAV = Set<CatalogPAV>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (catalogPAV == null)
            {
                return;
            }

            catalogPAV.Deleted = true;

            _unitOfWork.RegisterChanged(catalogPAV);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Метод, возвращает количество записей в таблице "Справочник ПАВ", отфильтрованных по заданному фильтру.
        /// </summary>
        /// <param name="filter"> Фильтр, по которому необходимо определить записи. </param>
        /// <returns> Количество записей. </returns>
        public int GetCountFiltered(string filter)
        {
            // The filter is trimmed and upper-cased once. Matching is then a case-insensitive
            // substring test, and an empty filter matches every live row. The filter must not be
            // null.
            var filterUpper = filter.Trim().ToUpper();

            // Typing the query as IEnumerable makes the filter and Count run in memory over all
            // live rows.
            IEnumerable<CatalogPAV> query = Set<CatalogPAV>().Where(x => x.Deleted == false);

            var matches = query.Where(x => x.Description.ToUpper().Contains(filterUpper));

            // This total uses the same filter as GetPartOfDataFiltered, so the two agree for
            // paging.
            var count = matches.Count();

            return count;
        }

        /// <summary>
        /// Метод, возвращает часть записей из таблицы "Справочник ПАВ", отфильтрованных по заданному фильтру.
        /// </summary>
        /// <returns> Список записей. </returns>
        public List<CatalogPAVDTO> GetPartOfDataFiltered(int skip, int limit, string filter)
        {
            var filterUpper = filter.Trim().ToUpper();

            // Ordering by Id gives a stable order, so consecutive Skip/Take pages neither overlap
            // nor skip rows.
            IEnumerable<CatalogPAV> items = Set<CatalogPAV>().OrderBy(c => c.Id);

            var partOfItems = items.Where(x => x.Deleted == false)
                .Where(x => x.Description.ToUpper().Contains(filterUpper)).Skip(skip).Take(limit);

            // Deleted is not mapped and stays at its default. All rows on the page are live.
            var page = partOfItems.Select(x => new CatalogPAVDTO() { Id = x.Id, Description = x.Description }).ToList();

            return page;
        }
    }
}
