/*
 * Plain data holder with an identifier, a text and a description, all settable strings.
 */
using Шифрование0;
using evdetro.Data;
using SQLite;
using evdetro.Services;
using KlientDB;
using KlientDB.API;

namespace evdetro.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }

}
