/*
 * A data-access repository for client organizations: it lists, pages, searches, creates, updates
 * and soft-deletes rows, mapping each entity to ClientOrganizationsDTO (Name becomes Title,
 * Default becomes IsDefault). Reads hide rows whose Deleted flag is set, except the employee-based
 * lookup. Create and Update save the row first and then call SwapDefault, which needs the saved Id
 * to keep only one active default client. The count and page methods are meant to be used in pairs
 * with the same filter, so a caller gets a total and one page of the same name-ordered list.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.ConfigObject;
using MedicalExamJournal.DomainLayer.Organization;
using System.Linq;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class ConfigClientsRepository : RepositoryBase, IConfigClientsRepository
    {
        public ConfigClientsRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }

        public List<ClientOrganizationsDTO> GetAllClients()
        {
            // Inactive rows are dropped and the list is ordered by name; it is materialized before
            // mapping, so the DTO projection runs in memory.
            var res = this.Set<ClientOrganizations>()
                .Where(x => x.Deleted == false)
                .OrderBy(x => x.Name)
                .ToList();
            return res.Select(x => new ClientOrganizationsDTO
            {
                Id = x.Id,
                Title = x.Name,
                IsDefault = x.Default,
                INN = x.INN,
                Adress = x.Adress,
                IdHead = x.IdHead,
                Phone = x.Phone,
                Email = x.Email,
                Web = x.Web,
                Contacts = x.Contacts
            }).ToList();
        }

        /// <summary>
        /// Создание организации-клиента
        /// </summary>
        /// <returns>Id созданной организации-клиента</returns>
        public long Create(ClientOrganizationsDTO clientInfo)
        {
            var ClientOrganization = new ClientOrganizations();
            ClientOrganization.Name = clientInfo.Title;
            ClientOrganization.INN = clientInfo.INN;
            ClientOrganization.Adress = clientInfo.Adress;
            ClientOrganization.IdHead = clientInfo.IdHead;
            ClientOrganization.Phone = clientInfo.Phone;
            ClientOrganization.Email = clientInfo.Email;
            ClientOrganization.Web = clientInfo.Web;
            ClientOrganization.Contacts = clientInfo.Contacts;
            ClientOrganization.Default = clientInfo.IsDefault;
            // SaveChanges must run before SwapDefault, since SwapDefault matches on the Id the new
            // row only has once it is saved.
            _unitOfWork.RegisterNew<ClientOrganizations>(ClientOrganization);
            _unitOfWork.SaveChanges();

            // The new row is already saved with Default set, so SwapDefault keeps it and clears
            // the flag on every other active default.
            if (clientInfo.IsDefault)
            {
                SwapDefault(ClientOrganization.Id);
            }
            return ClientOrganization.Id;
        }

        /// <summary>
        /// Only active rows that are currently default are loaded, so the row with the given id
        /// keeps its flag only if it was already saved as default. For example, with defaults 3 and
        /// 7 and id 7, row 3 is cleared and row 7 stays set. Each change is saved one at a time
        /// inside the loop.
        /// </summary>
        public void SwapDefault(long id) //id нового клиента по умолчанию
        {
            var clientOrgs = Set<ClientOrganizations>().Where(t => t.Deleted == false).Where(x => x.Default == true).ToList();
            foreach (var el in clientOrgs)
            {
                if (el.Id == id)
                {
                    el.Default = true;
                }
                else
                {
                    el.Default = false;
                }
                _unitOfWork.RegisterChanged<ClientOrganizations>(el);
                _unitOfWork.SaveChanges();
            }
        }

        public ClientOrganizationsDTO GetById(long Id)
        {
            // Returns null both for a missing id and for a soft-deleted row, so callers cannot
            // tell the two apart.
            var clientOrg = Set<ClientOrganizations>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == Id);
            if (clientOrg == null)
            {
                return null;
            }
            return new ClientOrganizationsDTO
            {
                Id = clientOrg.Id,
                Title = clientOrg.Name,
                IsDefault = clientOrg.Default,
                INN = clientOrg.INN,
                Adress = clientOrg.Adress,
                IdHead = clientOrg.IdHead,
                Phone = clientOrg.Phone,
                Email = clientOrg.Email,
                Web = clientOrg.Web,
                Contacts = clientOrg.Contacts
            };
        }

        /// <summary>
        /// The argument is looked up as an employee id, and the result is that employee's
        /// organization.
        /// </summary>
        public ClientOrganizationsDTO GetByClientId(long _clientId)
        {
            var _employee = Set<Employees>().FirstOrDefault(x => x.Id == _clientId);
            // Neither the employee nor the organization lookup checks Deleted, so a soft-deleted
            // organization can still be returned here.
            var clientOrg = _employee == null ? null : Set<ClientOrganizations>().Where(x => x.Id == _employee.IdClientOrganizations).FirstOrDefault();
            if (clientOrg != null)
            {
                return new ClientOrganizationsDTO
                {
                    Id = clientOrg.Id,
                    Title = clientOrg.Name,
                    IsDefault = clientOrg.Default,
                    INN = clientOrg.INN,
                    Adress = clientOrg.Adress,
                    IdHead = clientOrg.IdHead,
                    Phone = clientOrg.Phone,
                    Email = clientOrg.Email,
                    Web = clientOrg.Web,
                    Contacts = clientOrg.Contacts
                };
            }
            return null;
        }

        /// <summary>
        /// Обновление организации-клиента
        /// </summary>
        public void Update(ClientOrganizationsDTO editedClient)
        {
            // Unknown or soft-deleted ids are ignored without an error.
            var clickedClient = Set<ClientOrganizations>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == editedClient.Id);
            if (clickedClient == null)
            {
                return;
            };
            clickedClient.Name = editedClient.Title;
            clickedClient.INN = editedClient.INN;
            clickedClient.Adress = editedClient.Adress;
            clickedClient.IdHead = editedClient.IdHead;
            clickedClient.Phone = editedClient.Phone;
            clickedClient.Email = editedClient.Email;
            clickedClient.Web = editedClient.Web;
            clickedClient.Contacts = editedClient.Contacts;
            // Default is overwritten even when it is false, so unticking it can leave no default
            // client at all.
            clickedClient.Default = editedClient.IsDefault;
            _unitOfWork.RegisterChanged<ClientOrganizations>(clickedClient);
            _unitOfWork.SaveChanges();

            // Runs after the save so the edited row's Default is already stored, and SwapDefault
            // then clears the other active defaults.
            if (editedClient.IsDefault)
            {
                SwapDefault(clickedClient.Id);
            }
        }

        public int GetCount()
        {
            // Counts only active rows, which matches the total behind GetPartOfData.
            return Set<ClientOrganizations>().Where(x => x.Deleted == false).Count();
        }

        public List<ClientOrganizationsDTO> GetPartOfData(int skip, int limit)
        {
            var query = Set<ClientOrganizations>().Where(x => x.Deleted == false);
            // Skip and Take come after the name ordering, so paging is stable. For example, skip
            // 20 and limit 10 return the 21st to 30th active clients by name. The query runs in
            // the database, and the DTO projection is part of it.
            query = query.OrderBy(x => x.Name).Where(x => x.Deleted == false).Skip(skip).Take(limit);
            return query
                .Select(x => new ClientOrganizationsDTO
                {
                    Id = x.Id,
                    Title = x.Name,
                    IsDefault = x.Default,
                    INN = x.INN,
                    Adress = x.Adress,
                    IdHead = x.IdHead,
                    Phone = x.Phone,
                    Email = x.Email,
                    Web = x.Web,
                    Contacts = x.Contacts
                }).ToList();
        }
        /// <summary>
        /// A null filter throws on Trim. Matching is case-insensitive on trimmed text: " ivan "
        /// becomes "IVAN" and matches a name such as "Ivanov LLC". An empty filter counts every
        /// active client.
        /// </summary>
        public int GetCountFiltered(string filter )
        {
            string filterUpper = filter.Trim().ToUpper();
            // All active clients are loaded before the name test, so the substring match runs in
            // memory.
            var activeClients = Set<ClientOrganizations>().OrderBy(t => t.Name).Where(x => x.Deleted == false).ToList();

            var filteredClients = activeClients.Where(x => x.Name.ToUpper().Contains(filterUpper)).ToList();
            var count = filteredClients.Count();
            return count;
        }
        public List<ClientOrganizationsDTO> GetPartOfDataFiltered(int skip, int limit, string filter)
        {
            string filterUpper = filter.Trim().ToUpper();

            // After AsEnumerable, the Deleted test, the name match, Skip and Take all run in
            // memory over the whole name-ordered table.
            var activeSorted = Set<ClientOrganizations>().OrderBy(x => x.Name).AsEnumerable().Where(x => x.Deleted == false);

            var filteredClients = activeSorted.Where(x => x.Name.ToUpper().Contains(filterUpper));
            var skippedClients = filteredClients.Skip(skip);
            // Skip and Take are applied after filtering, so page positions line up with the count
            // from GetCountFiltered for the same filter.
            var page = skippedClients.Take(limit).Select(x => new ClientOrganizationsDTO()
            {
                Id = x.Id,
                Title = x.Name,
                IsDefault = x.Default,
                INN = x.INN,
                Adress = x.Adress,
                IdHead = x.IdHead,
                Phone = x.Phone,
                Email = x.Email,
                Web = x.Web,
                Contacts = x.Contacts
            }).ToList();
            return page;
        }

        /// <summary>
        /// This is a soft delete: the organization and the inspections of its employees get Deleted
        /// set, while the employee rows are left unchanged.
        /// </summary>
        public void Delete(long id)
        {
            var clientOrganization = Set<ClientOrganizations>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (clientOrganization == null)
            {
                return;
            }

            clientOrganization.Deleted = true;

            // Employee ids are collected first so the inspection query can test membership with
            // Contains.
            var employees = Set<Employees>().Where(x => x.IdClientOrganizations == clientOrganization.Id).Select(x => x.Id).ToList();

            var inspections = Set<Inspection>().Where(x => employees.Contains(x.IdEmployees)).ToList();

            foreach (var el in inspections)
            {
                el.Deleted = true;
                _unitOfWork.RegisterChanged<Inspection>(el);
            }

            _unitOfWork.RegisterChanged<ClientOrganizations>(clientOrganization);

            // A single SaveChanges call follows all the registrations, after both the inspections
            // and the organization are marked.
            _unitOfWork.SaveChanges();
        }
    }
}
