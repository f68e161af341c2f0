/*
 * Shares a ShareFile model through an asynchronous call that returns no result.
 */
using System.Threading.Tasks;
using SelveRen.App.Core.Models;

namespace SelveRen.App.Abstractions.Services
{
    public interface IShareDocumentService
    {
        Task ShareFile(ShareFile file);
    }
}
