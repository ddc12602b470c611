/*
 * Reads and writes TestPav records through the shared unit of work, copying fields one by one
 * between each entity and a TestPAVDTO. Deletion is soft: a Deleted flag is set, and every lookup,
 * count and page skips flagged rows, so a deleted test behaves as absent. Deleting a test also
 * flags each inspection linked to it. Counts and pages come in pairs with the same conditions:
 * GetCount goes with GetPartOfData, and GetCountFiltered goes with GetPartOfDataFiltered. Each
 * pair gives a total and pages that agree, with pages ordered by Id.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class TestPAVRepository : RepositoryBase, ITestPAVRepository
    {
        public TestPAVRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// An unknown id and a soft-deleted row both give null, so callers cannot tell the two
        /// apart.
        /// </summary>
        public TestPAVDTO GetTestPAVById(long id)
        {
            TestPav _testPav = Set<TestPav>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (_testPav == null)
                return null;

            return new TestPAVDTO{ Id = _testPav.Id, Brand = _testPav.Brand, ConcetrationActive = _testPav.ConcetrationActive, ExpirationDate = _testPav.ExpirationDate, IdTypeTool= _testPav.IdTypeTools};
        }

        /// <summary>
        /// The Id comes from the DTO as given. The new entity is registered and saved in the same
        /// call.
        /// </summary>
        public void Create(TestPAVDTO TestPAVDTO)
        {
            TestPav _testPav = new TestPav();
            _testPav.Id = TestPAVDTO.Id;
            _testPav.Brand = TestPAVDTO.Brand;
            _testPav.ConcetrationActive = TestPAVDTO.ConcetrationActive;
            _testPav.ExpirationDate = TestPAVDTO.ExpirationDate;
            _testPav.IdTypeTools = TestPAVDTO.IdTypeTool;
            _unitOfWork.RegisterNew<TestPav>(_testPav);
            _unitOfWork.SaveChanges();
        }

        public void Update(TestPAVDTO TestPAVDTO)
        {
            // Only a live row is loaded; a missing or soft-deleted id does nothing.
            TestPav _testPav = Set<TestPav>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == TestPAVDTO.Id);
            if (_testPav == null)
            {
                return;
            }
            // Id is set to the value the row was just found by, so it stays the same.
            _testPav.Id = TestPAVDTO.Id;
            _testPav.Brand = TestPAVDTO.Brand;
            _testPav.ConcetrationActive = TestPAVDTO.ConcetrationActive;
            _testPav.ExpirationDate = TestPAVDTO.ExpirationDate;
            _testPav.IdTypeTools = TestPAVDTO.IdTypeTool;
            _unitOfWork.RegisterChanged<TestPav>(_testPav);
            _unitOfWork.SaveChanges();
        }

        public void Delete(long id)
        {
            // Deleting an already deleted or unknown id does nothing.
            TestPav testPAV = Set<TestPav>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (testPAV == null)
            {
                return;
            }
            // Nothing is saved yet. The single SaveChanges at the end submits the flagged test and
            // all its inspections in one call.
            testPAV.Deleted = true;

            // Inspections are flagged regardless of their own Deleted state; rows with a null
            // IdTestPav never match.
            List<Inspection> Inspections = Set<Inspection>().Where(x => x.IdTestPav == testPAV.Id).ToList();
            foreach (var item in Inspections)
            {
                item.Deleted = true;
                _unitOfWork.RegisterChanged<Inspection>(item);
            }

            _unitOfWork.RegisterChanged<TestPav>(testPAV);
            _unitOfWork.SaveChanges();
        }

        public int GetCount()
        {
            // Counts only live rows, the same set that GetPartOfData pages over.
            return Set<TestPav>().Count(x => x.Deleted == false);
        }
        public IEnumerable<TestPAVDTO> GetPartOfData(int skip, int limit)
        {
            var dbSet = Set<TestPav>().Where(x => x.Deleted == false);
            // Sorting by Id before Skip and Take keeps page boundaries stable. With skip 20 and
            // limit 10 the call returns the 21st to 30th live rows by ascending Id, and fewer or
            // none past the end.
            var result = dbSet.Where(x => x.Deleted == false).OrderBy(c => c.Id).Skip(skip).Take(limit);
            IQueryable<TestPAVDTO> resultList = result.Select(x => new TestPAVDTO()
            {
                Id = x.Id,
                Brand = x.Brand,
                ConcetrationActive = x.ConcetrationActive,
                ExpirationDate = x.ExpirationDate,
                IdTypeTool =x.IdTypeTools,
            });

            return resultList.ToList();
        }

        public int GetCountFiltered(TestPAVDTO testPAV)
        {
            int count = 0;
            // The variable is typed IEnumerable, so the Where calls after it bind to in-memory
            // LINQ. Every live row is read and then filtered in memory.
            IEnumerable<TestPav> testPAVs = Set<TestPav>().Where(x => x.Deleted == false);
            // Each text filter is trimmed, uppercased and matched as a substring of the uppercased
            // column, so a Brand filter " abc " matches a stored "xAbCy". An empty filter field
            // matches every row, and a null one throws on Trim. IdTypeTool must match exactly.
            // ExpirationDate is turned into text by Convert.ToString in the current culture, so
            // ExpirationDateString matches only in that format.
            IEnumerable<TestPav> matches = testPAVs.Where(x => x.IdTypeTools == testPAV.IdTypeTool).
             Where(x => x.Brand.ToUpper().Contains(testPAV.Brand.Trim().ToUpper())).
             Where(x => x.ConcetrationActive.ToUpper().Contains(testPAV.ConcetrationActive.Trim().ToUpper())).
             Where(x => Convert.ToString(x.ExpirationDate).ToUpper().Contains(testPAV.ExpirationDateString.Trim().ToUpper()));
            count = matches.Count();
            return count;
        }
        public List<TestPAVDTO> GetPartOfDataFiltered(int skip, int limit, TestPAVDTO testPAV)
        {
            // Uses the same conditions as GetCountFiltered after sorting by Id, then pages the
            // matches in memory. So this page and that count agree, and skip 10 with limit 10
            // gives the 11th to 20th matches.
            IEnumerable<TestPav> result = Set<TestPav>().OrderBy(c => c.Id);
            IEnumerable<TestPav> page = result.Where(x => x.Deleted == false).Where(x => x.IdTypeTools == testPAV.IdTypeTool).
                 Where(x => x.Brand.ToUpper().Contains(testPAV.Brand.Trim().ToUpper())).
                 Where(x => x.ConcetrationActive.ToUpper().Contains(testPAV.ConcetrationActive.Trim().ToUpper())).
                 Where(x => Convert.ToString(x.ExpirationDate).ToUpper().Contains(testPAV.ExpirationDateString.Trim().ToUpper())).
                 Skip(skip).Take(limit);

            return page.Select(x => new TestPAVDTO()
            {
                Id = x.Id,
                Brand = x.Brand,
                ConcetrationActive = x.ConcetrationActive,
                ExpirationDate = x.ExpirationDate,
                IdTypeTool = x.IdTypeTools,
            }).ToList();
        }
    }
}
