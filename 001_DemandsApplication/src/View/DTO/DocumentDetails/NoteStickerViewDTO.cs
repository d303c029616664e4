/*
 * A note sticker on a document: its text, the author employee, a date, and parameters kept as a
 * raw string.
 */
using Demands.Application.View.DTO.Employees;
using System;

namespace Demands.Application.View.DTO.DocumentDetails
{
    public class NoteStickerViewDTO : ViewDTO
    {
        public string Text { get; set; }

        public EmployeeViewDTO Author { get; set; }

        public DateTime Date { get; set; }

        public string Parameters { get; set; }
    }
}
