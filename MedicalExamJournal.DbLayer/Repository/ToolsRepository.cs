/*
 * Reads and writes Tools records through the shared unit of work, copying fields between Tools
 * entities and ToolsDTO objects. Deletion is soft: a Deleted flag is set, and all lookups, counts
 * and pages skip flagged rows. Unlike test deletion, nothing linked to a tool is flagged along
 * with it. Counts and pages come in pairs with the same conditions, so a total and its pages
 * agree.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class ToolsRepository : RepositoryBase, IToolsRepository
    {
        public ToolsRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }

        public ToolsDTO GetToolById(long id)
        {
            Tools _tool = Set<Tools>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (_tool == null)
                return null;

            // Deleted in the result is always false, because flagged rows are filtered out above.
            return new ToolsDTO { Id = _tool.Id, Brand = _tool.Brand, Model = _tool.Model, SerialNumber = _tool.SerialNumber, TermTest = _tool.TermTest, IdTypeTools = _tool.IdTypeTools, Deleted = _tool.Deleted };
        }

        public void Create(ToolsDTO ToolsDTO)
        {
            Tools _tool = new Tools();
            _tool.Id = ToolsDTO.Id;
            _tool.Brand = ToolsDTO.Brand;
            _tool.Model = ToolsDTO.Model;
            _tool.SerialNumber = ToolsDTO.SerialNumber;
            _tool.TermTest = ToolsDTO.TermTest;
            _tool.IdTypeTools = ToolsDTO.IdTypeTools;
            // Deleted is copied from the DTO. A tool can therefore be created already flagged, and
            // no read here will ever return it.
            _tool.Deleted = ToolsDTO.Deleted;
            _unitOfWork.RegisterNew<Tools>(_tool);
            _unitOfWork.SaveChanges();
        }

        public void Update(ToolsDTO editToolsDTO)
        {
            // A missing or soft-deleted id does nothing. Deleted is not copied, so Update cannot
            // restore or remove a row.
            Tools _tool = Set<Tools>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == editToolsDTO.Id);
            if (_tool == null)
            {
                return;
            }
            _tool.Id = editToolsDTO.Id;
            _tool.Brand = editToolsDTO.Brand;
            _tool.Model = editToolsDTO.Model;
            _tool.SerialNumber = editToolsDTO.SerialNumber;
            _tool.TermTest = editToolsDTO.TermTest;
            _tool.IdTypeTools = editToolsDTO.IdTypeTools;
            _unitOfWork.RegisterChanged<Tools>(_tool);
            _unitOfWork.SaveChanges();
        }

        public void Delete(long id)
        {
            // A second delete of the same id does nothing, because its lookup finds no live row.
            Tools _tool = Set<Tools>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (_tool == null)
            {
                return;
            }
            _tool.Deleted = true;
            _unitOfWork.RegisterChanged<Tools>(_tool);
            _unitOfWork.SaveChanges();
        }
        public int GetCountFiltered(string filter, ToolsDTO tool)
        {
            int count = 0;
            // The IEnumerable type makes the following Where calls run in memory over every live
            // row, not inside the database query.
            IEnumerable<Tools> tools = Set<Tools>().Where(x => x.Deleted == false);
            // Text filters are trimmed, uppercased and matched as substrings, so a Model filter "
            // ab " matches a stored "xAbz". Empty fields match every row, and null fields throw on
            // Trim. TermTest is turned into text by Convert.ToString in the current culture and
            // compared with TermTestString. IdTypeTools must match exactly.
            IEnumerable<Tools> matches = tools.Where(x => x.Brand.ToUpper().Contains(tool.Brand.Trim().ToUpper())).
                Where(x => x.Model.ToUpper().Contains(tool.Model.Trim().ToUpper())).
                Where(x => x.SerialNumber.ToUpper().Contains(tool.SerialNumber.Trim().ToUpper())).
                Where(x => Convert.ToString(x.TermTest).ToUpper().Contains(tool.TermTestString.Trim().ToUpper()))
                .Where(x => x.IdTypeTools == tool.IdTypeTools);
            count = matches.Count();
            return count;
        }
        public List<ToolsDTO> GetPartOfDataFiltered(int skip, int limit, string filter, ToolsDTO tool)
        {
            filter = filter.Trim().ToUpper();
            IEnumerable<Tools> result = Set<Tools>().OrderBy(c => c.Id);
            // Sorts by Id, applies the same conditions as GetCountFiltered, then pages. So skip 10
            // with limit 10 gives the 11th to 20th matches, and the count from GetCountFiltered is
            // the total for these pages.
            IEnumerable<Tools> page = result.Where(x => x.Deleted == false).Where(x => x.IdTypeTools == tool.IdTypeTools).
                Where(x => x.Brand.ToUpper().Contains(tool.Brand.Trim().ToUpper())).
                Where(x => x.Model.ToUpper().Contains(tool.Model.Trim().ToUpper())).
                Where(x => x.SerialNumber.ToUpper().Contains(tool.SerialNumber.Trim().ToUpper())).
                Where(x => Convert.ToString(x.TermTest).ToUpper().Contains(tool.TermTestString.Trim().ToUpper())).
                Skip(skip).Take(limit);

            // Deleted is not set in these DTOs, unlike in GetToolById.
            return page.Select(x => new ToolsDTO()
            {
                Id = x.Id,
                Brand = x.Brand,
                Model = x.Model,
                SerialNumber = x.SerialNumber,
                TermTest = x.TermTest,
                IdTypeTools = x.IdTypeTools,
            }).ToList();
        }

        public int GetCount()
        {
            // Counts live rows, the same total that GetPartOfData pages over.
            return Set<Tools>().Count(x => x.Deleted == false);
        }
        public IEnumerable<ToolsDTO> GetPartOfData(int skip, int limit)
        {
            var dbSet = Set<Tools>().Where(x => x.Deleted == false);
            // Sorting by Id before Skip and Take keeps page boundaries stable between calls. With
            // skip 0 and limit 10 the call returns the ten lowest live Ids.
            var result = dbSet.Where(x => x.Deleted == false).OrderBy(c => c.Id).Skip(skip).Take(limit);
            IQueryable<ToolsDTO> resultList = result.Select(x => new ToolsDTO()
            {
                Id = x.Id,
                Brand = x.Brand,
                Model = x.Model,
                SerialNumber = x.SerialNumber,
                TermTest = x.TermTest,
                IdTypeTools = x.IdTypeTools,
            });

            return resultList.ToList();
        }
    }
}
